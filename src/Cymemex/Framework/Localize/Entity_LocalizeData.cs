using System.Collections.Generic;
using UnityEngine;

namespace Cymemex.Framework.Localize
{
    /// <summary>
    /// ローカライズデータ（マスターデータ）
    /// One sheet per text group ("LocalizeData_name", "LocalizeData_scenario",
    /// "LocalizeData_place", ...); a row is found by its LABEL or its ID and holds one text column
    /// per LocalizeModel.Language.
    /// </summary>
    public class Entity_LocalizeData : ScriptableObject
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
            public string JPN;              // 日本語
            public string USA;              // 英語
            public string KR;               // 韓国語
            public string ZH_CN;            // 中国語（簡体字）
            public string ZH_TW;            // 中国語（繁体字）
        }
    }
}
