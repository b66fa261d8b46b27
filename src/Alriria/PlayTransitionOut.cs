/*
 * Converts a parsed command into an outgoing transition's id, tint colour read from the command
 * text, and duration in seconds.
 */
using System;
using UnityEngine;

namespace Alriria
{
	public class PlayTransitionOut : BaseCommand
	{
		private const int DEFAULT_EFF_DURATION = 500;

		public int TransitionId { get; private set; }
		public Color EffColor { get; private set; }
		public float Duration { get; private set; }

		/// 変換したデータを設定
		public override void Convert( BaseCommand command )
		{
			TransitionId = command.intValueList[(int)VALUE_IDX.TRANSITION_ID];
			Color outColor = Color.clear;
			// Reads HTML-style colour text such as #000000 or a colour name.
			ColorUtility.TryParseHtmlString( command.textValue,out outColor );
			EffColor = outColor;
			// Integer slot 2 holds thousandths: 250 becomes 0.25 seconds.
			Duration = command.intValueList[ (int)VALUE_IDX.DURATION ] * ScriptDefine.TIME_BASE;
		}

		private enum VALUE_IDX
		{
			TRANSITION_ID,
			COLOR,
			DURATION,
		}
	}
}
