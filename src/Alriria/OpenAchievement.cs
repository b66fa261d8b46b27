/*
 * Reads an achievement id from the first integer slot of a parsed script command into a read-only
 * property.
 */
using System;

namespace Alriria
{
    public class OpenAchievement : BaseCommand
    {
        public int AchievementId { get; private set; }

        public override void Convert( BaseCommand command )
        {
            AchievementId = command.intValueList[(int)VALUE_IDX.ACHIEVEMENT_ID];
        }

        private enum VALUE_IDX
        {
            ACHIEVEMENT_ID,
        }
    }
}
