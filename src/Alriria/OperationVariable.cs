/*
 * Copies a variable name from the command text and an operand from integer slot 1.
 */
using System;
using UnityEngine;

namespace Alriria
{
	public class OperationVariable : BaseCommand
	{
		public string	ValueLabel	{ get; private set; }
		public int		OperateValue{ get; private set; }

		public override void Convert( BaseCommand command )
		{
			ValueLabel		= command.textValue;
			// Slot 0 is not read; the operand comes from slot 1.
			OperateValue	= command.intValueList[ (int)VALUE_IDX.OPERATE_VALUE ];
		}

		private enum VALUE_IDX
		{
			VALUE_LABEL,
			OPERATE_VALUE,
		}
	}
}
