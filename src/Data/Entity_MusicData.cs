using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// 楽曲データ（マスターデータ）
    /// Only the first sheet is read; the rows are the tracks of the extras music player, in order.
    /// </summary>
    public class Entity_MusicData : ScriptableObject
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
            public string LOCALIZE_LABEL;   // 曲名（ローカライズラベル）
            public string BGM_NAME;         // BGMのファイル名
        }
    }
}
