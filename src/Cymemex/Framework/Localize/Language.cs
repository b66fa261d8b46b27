/*
 * Maps Application.systemLanguage onto LocalizeModel.Language with one switch, with a case for
 * each language that has its own text column.
 */
using UnityEngine;

namespace Cymemex.Framework.Localize
{
    /// <summary>
    /// 端末の言語
    /// </summary>
    public static class Language
    {
        /// <summary>
        /// 端末の言語設定に対応する言語を取得
        /// Languages the game has no texts for get English.
        /// </summary>
        public static LocalizeModel.Language Get()
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Japanese:
                    return LocalizeModel.Language.Jpn;
                case SystemLanguage.English:
                    return LocalizeModel.Language.Usa;
                case SystemLanguage.Korean:
                    return LocalizeModel.Language.Kr;
                // Only the simplified and traditional Chinese values are matched, so
                // SystemLanguage.Chinese falls to the default case and gets Usa.
                case SystemLanguage.ChineseSimplified:
                    return LocalizeModel.Language.Zh_Cn;
                case SystemLanguage.ChineseTraditional:
                    return LocalizeModel.Language.Zh_Tw;
                default:
                    return LocalizeModel.Language.Usa;
            }
        }
    }
}
