using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// エンディングデータ（マスターデータ）
    /// Only the first sheet is read. THUMBNAIL_LABEL and SNAPSHOT_LABEL must each match the LABEL of
    /// a row on the Thumbnail sheet of the game data.
    /// </summary>
    public class Entity_EndingData : ScriptableObject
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
            public string SCENARIO_LABEL;   // 調査完了時のシナリオラベル
            public string THUMBNAIL_LABEL;  // サムネイルのラベル
            public string SNAPSHOT_LABEL;   // スナップショットのラベル
        }
    }
}
