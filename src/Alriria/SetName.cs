/*
 * Resolves a speaker name for display, translating it when non-empty, and finds which actor it
 * refers to.
 */
using System;
using Cymemex;
using Cymemex.Framework;

namespace Alriria
{
    public class SetName : BaseCommand
    {
        private enum VALUE_IDX
        {
            NAME,
        }

        public string Name { get; private set; }
        public GameDefine.ACTOR NeedleTarget { get; private set; }

        /// 変換したデータを設定
        public override void Convert( BaseCommand command )
        {
            // Empty or null names are kept as they are, with no translation lookup.
            if ( string.IsNullOrEmpty( command.textValue ) )
            {
                Name = command.textValue;
            }
            else
            {
                Name = Core.I.App.localizeModel.GetText("LocalizeData_name", command.textValue, AppMain.currentLanguage );
            }

            // コマンドに記述されている本来の名前に対応するActorを取得.
            GameDefine.ACTOR needleTarget = GameDefine.ACTOR.NONE;
            // Uses the untranslated text, so actor matching does not depend on the current
            // language.
            ScriptDefine.STR_TO_ACTORID.TryGetValue(command.textValue, out needleTarget);
            NeedleTarget = needleTarget;
        }
    }
}
