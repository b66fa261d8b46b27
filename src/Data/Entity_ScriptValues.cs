using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// スクリプト変数データ（マスターデータ）
    /// One sheet per GameDataModel.SCRIPT_VALUE_KEY name (Global, Item, Memo, Map); a label must be
    /// unique within its sheet.
    /// </summary>
    public class Entity_ScriptValues : ScriptableObject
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
            public string LABEL;            // 変数名
            public int DEFAULT_VAL;         // 初期値
            public int MAX_VAL;             // 最大値
            public int MIN_VAL;             // 最小値
        }
    }
}
