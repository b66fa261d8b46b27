/*
 * Turns a parsed dialogue command into display text, up to two voice clip ids, up to two actors
 * whose mouths move, and a lip-sync flag. Integer slots are read through INT_VALUE_IDX and
 * VALUE_IDX, whose shared first two entries give index 0 for the data index and 1 for the
 * localization label.
 */
using System;
using System.Collections.Generic;
using Cymemex;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    public class SetText : BaseCommand
    {
        public int DataIdx { get; private set; }
        public List<int> VoiceIdList { get; private set; }
        public List<GameDefine.ACTOR> MouthTargetList { get; private set; }

        public string Text { get; private set; }
        public bool IsNeedLipsync { get; private set; }

        /// 変換したデータを設定
        public override void Convert( BaseCommand command )
        {
            DataIdx = command.intValueList[(int)VALUE_IDX.DATA_IDX];
			
            VoiceIdList = new List<int>();
			// Ids above NO_VOICE (-1) are kept; with 12 and -1 in slots 2 and 3 the list is [12].
			if ( command.intValueList[(int)INT_VALUE_IDX.VOICE_ID] > ScriptDefine.NO_VOICE ) VoiceIdList.Add( command.intValueList[(int)INT_VALUE_IDX.VOICE_ID] );
			if ( command.intValueList[(int)INT_VALUE_IDX.VOICE_ID_2nd] > ScriptDefine.NO_VOICE ) VoiceIdList.Add( command.intValueList[(int)INT_VALUE_IDX.VOICE_ID_2nd] );
			
            MouthTargetList = new List<GameDefine.ACTOR>();
			// Mouth targets are optional trailing strings; a name that is present must be a
			// STR_TO_ACTORID key or the indexer throws KeyNotFoundException.
			if ( command.strValueList.Count > (int)STR_VALUE_IDX.MOUTH_MOVE_TARGET ) MouthTargetList.Add( ScriptDefine.STR_TO_ACTORID[ command.strValueList[(int)STR_VALUE_IDX.MOUTH_MOVE_TARGET] ] );
			if ( command.strValueList.Count > (int)STR_VALUE_IDX.MOUTH_MOVE_TARGET_2nd ) MouthTargetList.Add( ScriptDefine.STR_TO_ACTORID[ command.strValueList[(int)STR_VALUE_IDX.MOUTH_MOVE_TARGET_2nd] ] );
			
            if ( AppMain.currentLanguage == LocalizeModel.Language.Jpn )
            {
                Text = command.textValue;
            }
            else
            {
                LocalizeModel localizeModel = Core.I.App.localizeModel;
                // Non-Japanese text is fetched by the label in integer slot 1.
                Text = localizeModel.GetText("LocalizeData_scenario", command.intValueList[ (int)VALUE_IDX.LOCALIZE_LABEL ], AppMain.currentLanguage );
            }
            // Checked on the raw script text in every language: a line opening with 「（ gets no lip
            // sync.
            IsNeedLipsync = ! command.textValue.StartsWith("「（");
        }

        private enum INT_VALUE_IDX
        {
			DATA_IDX,
            LOCALIZE_LABEL,
            VOICE_ID,
            VOICE_ID_2nd,
        }

        private enum STR_VALUE_IDX
        {
			MOUTH_MOVE_TARGET,
			MOUTH_MOVE_TARGET_2nd,
        }

        private enum VALUE_IDX
        {
			DATA_IDX,
            LOCALIZE_LABEL,
            VOICE_ID,
			MOUTH_MOVE_TARGET,
            VOICE_ID_2nd,
			MOUTH_MOVE_TARGET_IDX_2nd,
        }
    }
}
