using UnityEngine;
using DG.Tweening;
using Cymemex;

namespace Alriria.Gimmick003 {
  /// <summary>
  /// 部屋のドア
  /// </summary>
  public class RoomDoorController : BaseGimmickController {
  }
}
