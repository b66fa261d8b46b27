/*
 * Reads window visibility and a fade time, scaling the time from thousandths to seconds.
 */
using System;
using UnityEngine;

namespace Alriria
{
	public class SetWindow : BaseCommand
	{
        private const int DEFAULT_DURATION = 500;
        private const int VISIBLE_OFF      = 0;
        private const int VISIBLE_ON       = 1;

        public bool IsVisible { get; private set; }
        public float Duration { get; private set; }

		public override void Convert( BaseCommand command )
		{
			// Only exactly 1 shows the window; 0 and any other number hide it.
			IsVisible = ( command.intValueList[ (int)VALUE_IDX.VISIBLE_FLAG ] == VISIBLE_ON );
			// Slot 1 in thousandths: 300 becomes 0.3 seconds.
			Duration = command.intValueList[ (int)VALUE_IDX.DURATION ] * ScriptDefine.TIME_BASE;
        }

        private enum VALUE_IDX
        {
			VISIBLE_FLAG,
			DURATION,
        }
	}
}
