using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// EVENT静止画データ（マスターデータ）
    /// Only the first sheet is read. THUMBNAIL_LABEL must match the LABEL of a row on the Thumbnail
    /// sheet of the game data.
    /// </summary>
    public class Entity_EventStillData : ScriptableObject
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
            public int ID;                  // ID
            public string LABEL;            // ラベル
            public string THUMBNAIL_LABEL;  // サムネイルのラベル
            public string GIMMICK_LABEL;    // 対応ギミックのラベル
            /// <summary>
            /// The GameDefine.EXTRA_STILL_TYPE value as an int: 0 normal, 1 gimmick only.
            /// </summary>
            public int TYPE;                // 種類
            public int SWITCH_MAX;          // 最大変化数
        }
    }
}
