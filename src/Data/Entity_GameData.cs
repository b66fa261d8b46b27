using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// ゲームデータ（マスターデータ）
    /// One sheet per GameDataModel.GAME_DATA_KEY name (Chara, SearchChara, Bg, Thumbnail, Scenario,
    /// RuleImg, Gimmick, Map); every sheet shares the same columns, and a row names the asset that
    /// GameDataModel loads from its bundle.
    /// </summary>
    public class Entity_GameData : ScriptableObject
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
            public string LABEL;            // ラベル（ロード時のキー）
            public string BUNDLE_NAME;      // アセットバンドル名
            public string FILE_NAME;        // アセット名
            /// <summary>
            /// Read on the Scenario sheet only; a flagged row is never loaded.
            /// </summary>
            public bool IS_ADULT;           // アダルト用データか
        }
    }
}
