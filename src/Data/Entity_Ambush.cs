using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// 敵出現データ（マスターデータ）
    /// Only the first sheet is read; one row per map, with the ambush time of each chapter.
    /// </summary>
    public class Entity_Ambush : ScriptableObject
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
            public string MAP_NAME;         // マップ名
            /// <summary>
            /// A time of 0 or less means no ambush on this map in that chapter.
            /// </summary>
            public int CHAPTER_1;           // チャプター1の出現時間
            public int CHAPTER_2;           // チャプター2の出現時間
            public int CHAPTER_3;           // チャプター3の出現時間
            public int CHAPTER_4;           // チャプター4の出現時間
            public int CHAPTER_5;           // チャプター5の出現時間
        }
    }
}
