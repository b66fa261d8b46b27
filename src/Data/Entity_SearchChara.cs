using System.Collections.Generic;
using UnityEngine;

namespace Data
{
    /// <summary>
    /// 調査パートキャラ演出用データ（マスターデータ）
    /// Sheets named by GameDataModel.SEARCH_CHARA_DATA_KEY (Pose, Eye, Lip).
    /// </summary>
    public class Entity_SearchChara : ScriptableObject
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
            public string NAME;             // 名称
            public string ANIMATION_LABEL;  // アニメーション名
            /// <summary>
            /// The exact name of a GameDefine.SEARCH_CHARA_MOTION_STATE member ("SIDE", "FRONT",
            /// ...); any other text makes the conversion in GameDataModel throw.
            /// </summary>
            public string MOTION;           // 動作状態
            public float BLEND_TIME;        // ブレンド時間
            public float OFFSET_Y;          // オフセットY
            public bool FLIP_X;             // FlipX
            public bool IS_BG_OBJ;          // 背景オブジェクト扱いか
        }
    }
}
