using UnityEngine;
using Cymemex;
using DG.Tweening;

namespace Alriria.Gimmick001 {
  /// <summary>
  /// どこかのロッカー
  /// </summary>
  public class ClosetController : BaseGimmickController {
  }
}
