using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// アイテムデータ（マスターデータ）
    /// Only the first sheet is read. LABEL doubles as the name of the item's possession variable
    /// on the Item sheet of the script values.
    /// </summary>
    public class Entity_Item : ScriptableObject
    {
        public List<Sheet> sheets = new List<Sheet>();

        [System.Serializable]
        public class Sheet
        {
            public string name = string.Empty;                // シート名
            public List<Param> list = new List<Param>();      // 行データ
        }

        [System.Serializable]
        public class Param
        {
            public int ID;                  // アイテムID
            public string LABEL;            // ラベル
            public string BUNDLE_NAME;      // アイコン画像のアセットバンドル名
            public string FILE_NAME;        // アイコン画像のアセット名
            public string LOCALIZE_LABEL;   // アイテム名（ローカライズラベル）
            public string LOCALIZE_DESC;    // アイテム説明文（ローカライズラベル）
            /// <summary>
            /// The GameDefine.INVENTORY_BOX_TYPE value as an int: 0 item, 1 memo, 2 map.
            /// </summary>
            public int TYPE;                // 種類
        }
    }
}
