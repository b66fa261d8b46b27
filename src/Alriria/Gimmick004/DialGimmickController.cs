/*
 * Runs a combination puzzle made of DialController children. It initializes each child with its
 * hierarchy index and tracks which dial is selected. Stick and shoulder input from the selected
 * dial becomes turns or selection moves, and after every turn the dial digits are compared with
 * the answer string. When they all match, it plays a sound, drops the selection and reports Clear
 * to the gimmick host.
 */
using UnityEngine;
using Cymemex;
using Cymemex.Framework;
using Alriria;

namespace Alriria.Gimmick004 {
  /// <summary>
  /// ダイアル回転クラス
  /// </summary>
  public class DialGimmickController : MonoBehaviour, IGimmickSelectable, IGimmickSafeInput {
    /// <summary>
    /// Digits expected from the dials in order, e.g. "305" means dial 0 shows 3, dial 1 shows 0 and
    /// dial 2 shows 5.
    /// </summary>
    [SerializeField] string answer;    // 回答

    DialController[] dialControllers;  // ダイアル回転コントローラー
    IGimmickController iGimmickController;
    int selectedIdx;                   // 現在選択中のインデックス
    bool isClear;                      // クリアフラグ

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="i_gimmick_controller">必ず実装必須のインターフェース</param>
    /// <param name="gimmick_param">ギミックのパラメータ</param>
    public void Initialize(IGimmickController i_gimmick_controller, int gimmick_param) {
      this.iGimmickController = i_gimmick_controller;
      isClear = false;
      // Inactive children are included, and the array order sets each dial's index.
      dialControllers = GetComponentsInChildren<DialController>(true);
      for (int i = 0; i < dialControllers.Length; ++i) {
        dialControllers[i].Initialize(i, this, this);
      }
    }

    /// <summary>
    /// 回答データ確認
    /// </summary>
    void CheckAnswer() {
      isClear = true;
      // Each SettingNo is 0 to 9, so its string is one digit and char.Parse gives that digit's
      // character, e.g. 3 becomes '3'. That character is compared with the answer character at the
      // same position. Only as many dials as the answer has characters are checked.
      char[] answerList = answer.Trim().ToCharArray();
      for (int i = 0; i < answerList.Length; ++i) {
        if (answerList[i] != char.Parse(dialControllers[i].SettingNo.ToString())) {
          isClear = false;
          break;
        }
      }

      if (isClear) {
        SingletonMonoBehaviour<Core>.I.Sound.PlaySe("SE_057");
        // Deselecting disables the dial's input, so no further turns arrive after the clear.
        dialControllers[selectedIdx].SetSelectedEnable(false);
        this.iGimmickController.Clear();
      }
    }

    /// <summary>
    /// フォーカスされたときに通知される
    /// 複数フォーカス用
    /// </summary>
    /// <param name="idx">配列の添字</param>
    public void OnFocus(int idx) {
    }

    /// <summary>
    /// フォーカスが外れたときに通知される
    /// 複数フォーカス用
    /// </summary>
    /// <param name="idx">配列の添字</param>
    public void OnFocusOut(int idx) {
    }
    
    /// <summary>
    /// 配列の添字でクリックされたときに通知される
    /// </summary>
    /// <param name="idx">配列の添字</param>
    public void OnSubmit(int idx) {
      selectedIdx = idx;
      // The cursor is moved onto the chosen dial and then hidden while the dial takes input;
      // OnCancel shows it again.
      dialControllers[selectedIdx].SetSelectedEnable(true);
      this.iGimmickController.MoveCursor(dialControllers[selectedIdx].transform.position);
      this.iGimmickController.DisableCursor();
    }

    /// <summary>
    /// 左スティックを左に入れた時
    /// </summary>
    public void OnStickLeft() {
      // After a clear, stick input no longer turns any dial.
      if (isClear) {
        return;
      }

      dialControllers[selectedIdx].LeftRotation(() => {
        CheckAnswer();
      });
    }

    /// <summary>
    /// 左スティックを右に入れた時
    /// </summary>
    public void OnStickRight() {
      if (isClear) {
        return;
      }

      dialControllers[selectedIdx].RightRotation(() => {
        CheckAnswer();
      });
    }

    /// <summary>
    /// 画面右の選択肢へ移動
    /// </summary>
    public void OnRShoulder() {
      // The selection cannot move while the current dial is turning, and it stops at the last dial
      // instead of wrapping.
      if (dialControllers[selectedIdx].IsMove) {
        return;
      }

      if (selectedIdx < dialControllers.Length - 1) {
        dialControllers[selectedIdx].SetSelectedEnable(false);
        ++selectedIdx;
        dialControllers[selectedIdx].SetSelectedEnable(true);
        this.iGimmickController.MoveCursor(dialControllers[selectedIdx].transform.position);
      }
    }

    /// <summary>
    /// 画面左の選択肢へ移動
    /// </summary>
    public void OnLShoulder() {
      if (dialControllers[selectedIdx].IsMove) {
        return;
      }

      // Stops at dial 0 without wrapping.
      if (selectedIdx > 0) {
        dialControllers[selectedIdx].SetSelectedEnable(false);
        --selectedIdx;
        dialControllers[selectedIdx].SetSelectedEnable(true);
        this.iGimmickController.MoveCursor(dialControllers[selectedIdx].transform.position);
      }
    }

    /// <summary>
    /// ギミックパズル解除
    /// </summary>
    public void OnCancel() {
      dialControllers[selectedIdx].SetSelectedEnable(false);
      this.iGimmickController.EnableCursor();
    }

  }



}
