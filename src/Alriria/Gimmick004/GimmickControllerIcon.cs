/*
 * Shows the button icon for one input type on a SpriteRenderer, picked from the key map asset by
 * the layout name of the current gamepad. The icon is set when the object is enabled and again on
 * each input device change while it stays enabled; OnDisable removes that handler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;
using Cymemex;

namespace Alriria.Gimmick004 {
  /// <summary>
  /// ギミック用アイコン
  /// </summary>
  public class GimmickControllerIcon : MonoBehaviour {
    [SerializeField] FooterKeyMapData keyMapData;
    [SerializeField] FooterKeyMapData.INPUT_TYPE inputType;
    SpriteRenderer spriteRenderer;
    FooterKeyMapData.FooterKeyMap keyMap;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake() {
      spriteRenderer = GetComponent<SpriteRenderer>();
      // If the key map has no entry for the type, a warning is logged and keyMap stays null, so
      // UpdateKeyIcon never changes the sprite.
      keyMap = keyMapData.keyMapList.Find(x => x.type == inputType);
      if (keyMap == null) {
        Debug.LogWarning(string.Format("ControllerIcon::Awake() キーマップデータに {0} のデータがありません！", inputType));
        return;
      }
    }

    private void UpdateKeyIcon() {
      if (keyMap == null) {
        return;
      }

      var current = Gamepad.current;

      // 標準アイコン
      if (current == null) {
        // With no gamepad the keyboard icon is used. A gamepad whose layout matches none of the
        // checks below leaves the sprite as it was.
        spriteRenderer.sprite = keyMap.pcIcon;
        return;
      }

      // Xbox系
      if (current.layout.Contains("XInput")) {
        spriteRenderer.sprite = keyMap.xboxIcon;
        return;
      }
      // PlayStation系
      if (current.layout.Contains("DualShock")) {
        spriteRenderer.sprite = keyMap.xboxIcon;
        return;
      }
      // Nintendo Switch系
      if (current.layout.Contains("SwitchPro") || current.layout.Contains("NPad")) {
        spriteRenderer.sprite = keyMap.switchIcon;
        return;
      }
    }

    private void OnEnable() {
      InputSystem.onDeviceChange += OnDeviceChanged;
      UpdateKeyIcon();
    }

    private void OnDisable() {
      InputSystem.onDeviceChange -= OnDeviceChanged;
    }

    void OnDeviceChanged(InputDevice device, InputDeviceChange change) {
      UpdateKeyIcon();
    }
  }
}
