/*
 * Asset data mapping each input type to its PC, Xbox-style and Switch-style icon sprites, kept as
 * a serialized list. Nothing prevents two entries from sharing one type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Cymemex {
  /// <summary>
  /// 操作ガイドのキーアイコン定義（入力ごとに、PC・Xbox系・Switch系のアイコン）
  /// </summary>
  public class FooterKeyMapData : ScriptableObject {
    /// <summary>
    /// 入力の種別（Standard操作の各入力）
    /// </summary>
    public enum INPUT_TYPE {
      SUBMIT,
      CANCEL,
      SELECT,
      START,
      LEFT_STICK,
      RIGHT_STICK,
      L_SHOULDER,
      R_SHOULDER,
      L_TRIGGER,
      R_TRIGGER,
      X_BUTTON,
      Y_BUTTON,
    }

    [System.Serializable]
    public class FooterKeyMap {
      public INPUT_TYPE type;
      public Sprite pcIcon;
      public Sprite xboxIcon;
      public Sprite switchIcon;
    }

    /// <summary>
    /// Finding the icons for a type means scanning this list.
    /// </summary>
    public List<FooterKeyMap> keyMapList = new List<FooterKeyMap>();
  }
}
