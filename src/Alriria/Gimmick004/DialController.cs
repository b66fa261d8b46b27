/*
 * Drives one dial of a combination puzzle. It turns a sprite by 36 degrees per step with a tween,
 * keeps a setting number that wraps through 0 to 9, and forwards its own input actions to a parent
 * through IGimmickSafeInput. The parent calls Initialize first, then turns the dial through
 * LeftRotation and RightRotation in response to the stick events this class reports. When a turn
 * ends with the stick still held, the same direction is reported again, so holding the stick keeps
 * the dial turning.
 */
using System;
using Cymemex;
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;
using UnityEngine.InputSystem;

namespace Alriria.Gimmick004 {
  /// <summary>
  /// ダイアル回転コントローラー
  /// </summary>
  public class DialController : MonoBehaviour, IActivatable, ISafeActions {
    /// <summary>
    /// スティックの方向
    /// </summary>
    public enum STICK_DIRECTION {
      NONE,  // 無し
      LEFT,  // 左
      RIGHT  // 右
    }

    [SerializeField] Transform spriteTransform; // 画像Tr
    [SerializeField] GameObject selectedObj;    // 選択中演出オブジェクト

    /// <summary>
    /// Ten positions, 0 to 9; with ONCE_ANGLE at 36 degrees, ten steps make a full 360-degree turn,
    /// so the sprite angle stays in step with SettingNo.
    /// </summary>
    readonly int SETTING_MAX_NO              = 9;    // ダイアルの設定値最大
    readonly float ONCE_ANGLE                = 36.0f;// 一回あたりの回転量
    readonly float ROTATION_DURATION         = 0.2f; // 回転の時間
    /// <summary>
    /// Stick x magnitude that counts as a push, e.g. x = -0.7 reads as left, while x = 0.5 counts
    /// as released.
    /// </summary>
    readonly float INPUT_JUDGMENT_THRESHOLD  = 0.6f; // 入力判定閾値

    int idx;                                 // 配列の添字
    IGimmickSelectable iSelectable;          // ギミック親に通知するインターフェース
    IGimmickSafeInput iSafeInput;            // ギミック親に通知するインターフェース
    SafeActions input;
    /// <summary>
    /// Last direction reported to the parent. NONE lets the next push past the threshold be
    /// reported; any other value suppresses repeats until the stick is released.
    /// </summary>
    STICK_DIRECTION stickDirection;

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="_idx">配列の添字</param>
    /// <param name="i_selectable">ギミック親に通知するインターフェース</param>
    /// <param name="i_safe_input">ギミック親に入力を通知するインターフェース</param>
    public void Initialize(int _idx, IGimmickSelectable i_selectable, IGimmickSafeInput i_safe_input) {
      idx = _idx;
      iSelectable = i_selectable;
      iSafeInput = i_safe_input;
      IsMove = false;
      SettingNo = 0;
      stickDirection = STICK_DIRECTION.NONE;
      spriteTransform.rotation = Quaternion.identity;
      // The actions must be created before SetSelectedEnable, which enables or disables them. They
      // start disabled so that only the selected dial listens.
      input = new SafeActions(new InputSystemControls());
      input.SetCallbacks(this);
      input.Disable();
      SetSelectedEnable(false);
    }

    public bool IsMove { get; private set; }
    public int SettingNo { get; private set; }

    /// <summary>
    /// 選択中演出の表示設定
    /// </summary>
    /// <param name="value">表示するかどうか</param>
    public void SetSelectedEnable(bool value) {
      // Selecting shows the highlight and turns this dial's input on, and deselecting turns it
      // off, which is how input passes from one dial to another.
      selectedObj.SetActive(value);
      if (value) {
        input.Enable();
      }
      else {
        input.Disable();
      }
    }

    /// <summary>
    /// 左に回転
    /// </summary>
    /// <param name="complete_event">回転終了時のイベント</param>
    public void LeftRotation(System.Action complete_event) {
      // While a turn is in progress a new request is dropped, and its completion callback is never
      // invoked.
      if (IsMove) {
        return;
      }

      IsMove = true;
      // Left increments with wrap, so 9 becomes 0, and the sprite turns by +36 degrees.
      ++SettingNo;
      if (SettingNo > SETTING_MAX_NO) {
        SettingNo = 0;
      }

      SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_056");
      Vector3 end = spriteTransform.eulerAngles;
      end.z += ONCE_ANGLE;
      // IsMove is cleared before the callback and the repeat check, so a turn started from either
      // of them is not rejected as still moving.
      spriteTransform.DORotate(end, ROTATION_DURATION)
        .OnComplete(() => {
          IsMove = false;
          complete_event?.Invoke();
          RotationCompleteProcessing();
        });
    }

    /// <summary>
    /// 右に回転
    /// </summary>
    /// <param name="complete_event">回転終了時のイベント</param>
    public void RightRotation(System.Action complete_event) {
      if (IsMove) {
        return;
      }

      IsMove = true;
      // Right decrements with wrap, so 0 becomes 9, and the sprite turns by -36 degrees.
      --SettingNo;
      if (SettingNo < 0) {
        SettingNo = SETTING_MAX_NO;
      }

      SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_056");
      Vector3 end = spriteTransform.eulerAngles;
      end.z -= ONCE_ANGLE;
      spriteTransform.DORotate(end, ROTATION_DURATION)
        .OnComplete(() => {
          IsMove = false;
          complete_event?.Invoke();
          RotationCompleteProcessing();
        });
    }

    /// <summary>
    /// Runs after each turn. If the stick is still held, it reports that direction to the parent
    /// again, which normally starts the next turn; with NONE nothing happens and the dial stops.
    /// </summary>
    void RotationCompleteProcessing() {
      switch (stickDirection) {
        case STICK_DIRECTION.LEFT:
          this.iSafeInput.OnStickLeft();
          break;
        case STICK_DIRECTION.RIGHT:
          this.iSafeInput.OnStickRight();
          break;
      }
    }

    /// <summary>
    /// 破棄前
    /// </summary>
    void OnDestroy() {
      // Stops the action map so its callbacks no longer reach this object once it is destroyed.
      input.Disable();
    }

    /// <summary>
    /// ギミックの選択ボタンを決定したときに通知される
    /// </summary>
    /// <param name="is_auto">オート実行フラグ</param>
    public void Activate(bool is_auto) {
      // Choosing the gimmick hands this dial's index to the parent, which makes it the active
      // dial.
      iSelectable.OnSubmit(idx);
    }
    
    /// <summary>
    /// ギミック名取得
    /// </summary>
    public string GetName() {
      return this.gameObject.name;
    }

    /// <summary>
    /// アクティベートタイプ取得
    /// </summary>
    public GameDefine.ACTIVATE_TYPE GetActivateType() {
      return GameDefine.ACTIVATE_TYPE.SEARCH;
    }

    public Vector2 GetPosition() {
      // Local position, with z dropped by the conversion to Vector2.
      return this.transform.localPosition;
    }

    public void Focus(bool is_focus) {
    }

    public void PlayAnimation(string animation_state_name) {
    }
    
    #region ISafeActions
    public void OnLeftstick(InputAction.CallbackContext context) {
      if(context.performed) {
        Vector2 value = context.ReadValue<Vector2>();
        // Only the change from NONE to a direction is reported; further performed events in that
        // direction are ignored, and repeats come from RotationCompleteProcessing instead. Falling
        // below the threshold or releasing the stick resets the direction to NONE.
        if (Mathf.Abs(value.x) > INPUT_JUDGMENT_THRESHOLD) {
          switch (stickDirection) {
            case STICK_DIRECTION.NONE:
              if (value.x < 0) {
                stickDirection = STICK_DIRECTION.LEFT;
                iSafeInput.OnStickLeft();
              }
              else {
                stickDirection = STICK_DIRECTION.RIGHT;
                iSafeInput.OnStickRight();
              }

              break;
          }
        }
        else {
          stickDirection = STICK_DIRECTION.NONE;
        }
      }

      if(context.canceled) {
        stickDirection = STICK_DIRECTION.NONE;
      }
    }

    public void OnRShoulder(InputAction.CallbackContext context) {
      // Shoulder and cancel buttons fire once, when the press starts, and are passed on unchanged
      // to the parent.
      if(context.started) {
        iSafeInput.OnRShoulder();
      }
    }

    public void OnLShoulder(InputAction.CallbackContext context) {
      if(context.started) {
        iSafeInput.OnLShoulder();
      }
    }

    public void OnCancel(InputAction.CallbackContext context) {
      if(context.started) {
        iSafeInput.OnCancel();
      }
    }
    #endregion
  }
}
