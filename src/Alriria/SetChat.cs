/*
 * Builds a chat line's speaker name and text, taking them straight from the script for Japanese
 * and from localization tables otherwise.
 */
using System;
using Cymemex;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    public class SetChat : BaseCommand
    {
        private enum STR_VALUE_IDX
        {
            NAME,
        }

        private enum NUMERIC_VALUE_IDX
        {
            DATA_IDX,
            LOCALIZE_LABEL,
        }

        private enum VALUE_IDX
        {
            DATA_IDX,
            LOCALIZE_LABEL,
            NAME,
        }

        /// 名前
        public string Name { get; private set; }
        /// テキスト
        public string Text { get; private set; }

        /// 変換したデータを設定
        public override void Convert( BaseCommand command )
        {
            // The untranslated name comes from string slot 0 and also serves as the translation
            // lookup key.
            string name = command.strValueList[(int)STR_VALUE_IDX.NAME];
            // For Japanese both values are copied as written.
            if ( AppMain.currentLanguage == LocalizeModel.Language.Jpn )
            {
                Name = name;
                Text = command.textValue;
            }
            else
            {
                LocalizeModel localizeModel = Core.I.App.localizeModel;
                Name = localizeModel.GetText("LocalizeData_name", name, AppMain.currentLanguage );
                // Translated text is keyed by integer slot 1, the localization label, not by the
                // Japanese text.
                Text = localizeModel.GetText("LocalizeData_scenario", command.intValueList[ (int)VALUE_IDX.LOCALIZE_LABEL ], AppMain.currentLanguage );
            }
        }
    }
}
