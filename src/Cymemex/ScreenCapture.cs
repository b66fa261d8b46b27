using UnityEngine;

namespace Cymemex {
  /// <summary>
  /// スクリーンキャプチャを撮るの機能付き
  /// </summary>
  public class ScreenCapture : MonoBehaviour {

  }
}
