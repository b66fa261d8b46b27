/*
 * Plain data holder that groups a slot index, play time, two scenario numbers, nested script
 * variable tables and a SearchMapInfo.
 */
using System.Collections.Generic;

namespace Alriria
{
    public class TemporaryGameSaveData
    {
        public int slot_idx;
        public float play_time;
        public int scenario_id;
        public int scenario_idx;
        public Dictionary<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> script_values;
        public SearchMapInfo search_map_info;
    }
}
