/*
 * Asset holding one thumbnail layout: grid counts, an orientation flag, focused and unfocused
 * scales, and a list of per-id positions and angles that GetLayOutData looks up.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Alriria
{
    /// <summary>
    /// サムネイル配置のパターンを設定したデータからの参照用クラス 
    /// </summary>
    [CreateAssetMenu(menuName = "ScriptableObject/ThumbnalLayoutData")]
    public class ThumbnalLayoutData : ScriptableObject
    {
        // 列数
        public int row;
        // 行数
        public int line;
        // 縦向きにサムネイルを配置するときにはtrueとする
        public bool isVertcal;
        // サムネイルにフォーカスが合っている時のスケール
        public float focusSize;
        // サムネイルのフォーカスが外れているときのスケール
        public float focusOutSize;

        // サムネイルの位置や回転を記述
        public List<LayoutData> layoutDataList;

        /// <summary>
        /// 列挙子からIDに一致する設定位置と回転情報を返却する
        /// </summary>
        public LayoutData GetLayOutData(int _id)
        {
            // Returns the first entry whose id matches, so with duplicate ids the earlier one
            // wins; when none matches the result is null.
            return layoutDataList.FirstOrDefault(x => x.id == _id);
        }
    }

    /// <summary>
    /// サムネイルの位置を取得する時に使用するクラス
    /// </summary>
    [System.Serializable]
    public class LayoutData
    {
        // サムネイルの位置を決めるためのID
        public int id;
        // 位置や回転情報が収められたベクトル型 
        public Vector2 pos;
        // 回転角度
        public float angle;
    }
}
