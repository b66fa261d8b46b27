/*
 * Shows the button icon for one input type on a UI Image. The key map entry for the inspector's
 * input type is found once in Awake, and the sprite is chosen from the current gamepad's layout
 * name when the object is enabled and on each device change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.InputSystem;

namespace Cymemex {
  /// <summary>
  /// コントローラーアイコン
  /// </summary>
  [RequireComponent(typeof(Image))]
  public class ControllerIcon : MonoBehaviour {

    [SerializeField] FooterKeyMapData keyMapData;
    [SerializeField] FooterKeyMapData.INPUT_TYPE inputType;
    Image iconImg;
    FooterKeyMapData.FooterKeyMap keyMap;

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake() {
      iconImg = GetComponent<Image>();
      // A missing entry only logs a warning; keyMap stays null and UpdateKeyIcon then does
      // nothing.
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
        iconImg.sprite = keyMap.pcIcon;
      }
      // Xbox系
      else if (current.layout.Contains("XInput")) {
        iconImg.sprite = keyMap.xboxIcon;
      }
      // PlayStation系
      else if (current.layout.Contains("DualShock")) {
        iconImg.sprite = keyMap.xboxIcon;
      }
      // Nintendo Switch系
      else if (current.layout.Contains("SwitchPro") || current.layout.Contains("NPad")) {
        iconImg.sprite = keyMap.switchIcon;
      }
      // Runs on every refresh that has a key map entry, even when no layout matched and the sprite
      // was left unchanged, so the Image takes the current sprite's native pixel size.
      iconImg.SetNativeSize();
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
