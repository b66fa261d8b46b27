using UnityEngine;

namespace Cymemex.Framework.Localize
{
    /// <summary>
    /// ローカライズ設定
    /// </summary>
    [CreateAssetMenu(fileName = "LocalizeSettings", menuName = "ScriptableObject/LocalizeSettings")]
    public class LocalizeSettings : ScriptableObject
    {
        /// <summary>
        /// 代替言語
        /// Its text is shown when a row has none in the language asked for.
        /// </summary>
        public LocalizeModel.Language defaultLanguage = LocalizeModel.Language.Jpn;
    }
}
