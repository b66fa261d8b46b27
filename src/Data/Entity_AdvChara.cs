using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// ADVキャラ演出用データ（マスターデータ）
    /// Sheets named by GameDataModel.ADV_CHARA_DATA_KEY (Pose, Facial); a row turns the name used
    /// in the scenario into an animator state name.
    /// </summary>
    public class Entity_AdvChara : ScriptableObject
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
            public string NAME;             // 名称（シナリオで指定する名前）
            public string ANIMATION_LABEL;  // アニメーション名
        }
    }
}
