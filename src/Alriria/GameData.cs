/*
 * Persistent game-wide save data: numbered play slots, unlocked still, ending and music IDs, read
 * scenario lines, the last used slot and flags for newly unlocked extras. Mutators call SetDirty
 * from SaveDataBase when they change something. The Open methods return early on an ID that is
 * already open, and Save and ResetExtraDataOpenFlags skip SetDirty when is_dirty is false. Slots
 * are found by their SlotIdx, not by list position, and new slots are appended in the order they
 * are first saved. GameSaveData turns the script's variable dictionaries into serializable
 * key/value lists and stores the save time in whole seconds.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using UnityEngine;
using Cymemex.SaveData;

namespace Alriria {
    /// <summary>
    /// ゲーム固有のセーブデータ
    /// </summary>
    [Serializable]
    public class GameData : SaveDataBase {
        /// <summary>
        /// ゲーム開始時の自動セーブ用スロットインデクス
        /// </summary>
        public const int SLOT_IDX_FOR_AUTOSAVE = 0;
        /// <summary>
        /// オートセーブを含むセーブデータ
        /// </summary>
        [SerializeField]
        private List<GameSaveData> gameSaveDataList;
        /// <summary>
        /// 開いたスチルのIDリスト
        /// </summary>
        [SerializeField]
        private List<int> openedStillIdList;
        /// <summary>
        /// 開いたエンディングのIDリスト
        /// </summary>
        [SerializeField]
        private List<int> openedEndingIdList;
        /// <summary>
        /// 開いたBGMのIDリスト
        /// </summary>
        [SerializeField]
        private List<int> openedMusicIdList;
        /// <summary>
        /// 既読のシナリオ記録
        /// </summary>
        [SerializeField]
        private List<ReadData> readDataList;
        /// <summary>
        /// 最後にセーブした場所
        /// </summary>
        [SerializeField]
        private int lsidx;
        /// <summary>
        /// ユーザ操作で新しくエクストラが開けたかどうか
        /// </summary>
        [SerializeField]
        private bool ieon;
        /// <summary>
        /// 新しくスチルを開けたかどうか
        /// </summary>
        [SerializeField]
        private bool igns;
        /// <summary>
        /// 新しくエンディングを開放したかどうか
        /// </summary>
        [SerializeField]
        private bool igne;
        /// <summary>
        /// 新しくBGMを開放したかどうか
        /// </summary>
        [SerializeField]
        private bool ignb;

        /// <summary>最後にセーブまたはロードした場所</summary>
        public int LastSavedIdx => lsidx;
        /// <summary>ユーザ操作で新しくエクストラが開けたかどうか</summary>
        public bool IsExtraOpenNow => ieon;
        /// <summary>新たにスチルを開けたかどうか</summary>
        public bool IsGetNewStill => igns;
        /// <summary>新たにエンディングを開放ができたかどうか</summary>
        public bool IsGetNewEnding => igne;
        /// <summary>新たにBGMを開放したかどうか</summary>
        public bool IsGetNewBgm => ignb;

        public GameData() {
            gameSaveDataList = new List<GameSaveData>();
            openedStillIdList = new List<int>();
            openedEndingIdList = new List<int>();
            openedMusicIdList = new List<int>();
            readDataList = new List<ReadData>();
            // Passes false so that a freshly built object is not marked dirty by its own defaults.
            ResetExtraDataOpenFlags(false);
        }

        /// <summary>指定したスロットに、ゲームのセーブデータを保存する。</summary>
        /// <param name="temp_game_data">[入力]スクリプトから取得した一時保存セーブデータ</param>
        /// <param name="is_dirty">変更対象に含めるかどうか</param>
        /// <returns>[出力]セーブデータ</returns>
        public GameSaveData Save(TemporaryGameSaveData temp_game_data, bool is_dirty = true) {
            // スロットに存在するかどうか
            int gs_idx = gameSaveDataList.FindIndex(x => x.SlotIdx == temp_game_data.slot_idx);
            // Example: with slots 0 and 2 stored, saving slot 1 finds nothing, so gs_idx becomes 2
            // and the new slot is appended after slot 2.
            if (gs_idx < 0) {
                // Count is read before Add, so it is the index where the new entry lands.
                gs_idx = gameSaveDataList.Count;
                gameSaveDataList.Add(new GameSaveData(temp_game_data.slot_idx));
            }

            // Each save records its slot as the last used one, whether or not is_dirty is set.
            lsidx = temp_game_data.slot_idx;

            // セーブ
            GameSaveData game_data = gameSaveDataList[gs_idx];
            // Goes through the SavedTime setter, which keeps whole seconds only.
            game_data.SavedTime = DateTimeOffset.Now;
            game_data.PlayTime = temp_game_data.play_time;
            // Replaces the slot's variable lists with the temporary data's current values rather
            // than merging them.
            game_data.ApplyValues(temp_game_data.script_values, temp_game_data.search_map_info);

            if (is_dirty) {
                SetDirty();
            }

            // The returned object is the one held in the list, so changing it changes the stored
            // slot.
            return game_data;
        }

        /// <summary>
        /// 最後に読み書きしたスロットIDを登録する。
        /// </summary>
        /// <param name="slot_idx"></param>
        public void SetLastLoadedSlotIdx(int slot_idx) {
            // Records the slot without touching any slot data, and marks the data dirty.
            lsidx = slot_idx;
            SetDirty();
        }

        /// <summary>
        /// エクストラ用データのフラグを初期化します。
        /// </summary>
        /// <param name="is_dirty">変更対象に含めるかどうか</param>
        public void ResetExtraDataOpenFlags(bool is_dirty = true) {
            // All four unlock flags are cleared together; no flag can be reset on its own.
            ieon = false;
            ignb = false;
            igne = false;
            igns = false;
            if (is_dirty) SetDirty();
        }

        /// <summary>イベントスチルを開放する。</summary>
        /// <param name="still_id">イベントスチルID</param>
        public void OpenEventStill(int still_id) {
            // An ID that is already open returns without raising igns or marking dirty, so the
            // flag goes up only on a first unlock.
            if (openedStillIdList.Any(x => x == still_id)) return;
            igns = true;
            openedStillIdList.Add(still_id);
            SetDirty();
        }
        /// <summary>開放されたイベントスチルかどうか</summary>
        /// <param name="still_id">イベントスチルID</param>
        public bool IsOpenedEventStill(int still_id) => openedStillIdList.Any(x => x == still_id);

        /// <summary>エンディングを開放する。</summary>
        /// <param name="ending_id">エンディングID</param>
        public void OpenEnding(int ending_id) {
            if (openedEndingIdList.Any(x => x == ending_id)) return;
            // igne goes up on any first unlock of an ending, unlike ieon below.
            igne = true;
            // Checked before the Add below, so only the very first ending raises ieon. With no
            // endings stored, opening ending 3 sets it; opening ending 5 afterwards does not.
            if (IsExtraOpened() == false && ieon == false) ieon = true;
            openedEndingIdList.Add(ending_id);
            SetDirty();
        }
        /// <summary>開放されたエンディングかどうか</summary>
        /// <param name="ending_id">エンディングID</param>
        public bool IsOpenedEnding(int ending_id) => openedEndingIdList.Any(x => x == ending_id);
        /// <summary>エクストラが開放されたかどうか</summary>
        /// <returns>開放されたエンディングの個数が1つ以上であればtrue、それ以外はfalse。</returns>
        public bool IsExtraOpened() => openedEndingIdList.Count > 0;

        /// <summary>音楽を開放する。</summary>
        /// <param name="music_id">音楽ID</param>
        public void OpenMusic(int music_id) {
            if (openedMusicIdList.Any(x => x == music_id)) return;
            // As with stills, only a first unlock raises ignb.
            ignb = true;
            openedMusicIdList.Add(music_id);
            SetDirty();
        }
        /// <summary>開放された音楽かどうか</summary>
        /// <param name="music_id">音楽ID</param>
        public bool IsOpenedMusic(int music_id) => openedMusicIdList.Any(x => x == music_id);

        /// <summary>指定したシナリオの行を既読済みにする。</summary>
        /// <param name="scenario_id">シナリオ定義を一意に決めるID</param>
        /// <param name="data_idx">シナリオのテキストを一意に決めるID</param>
        public void AddRead(int scenario_id, int data_idx) {
            // Creates the scenario's record on first use, appending it at Count as Save does.
            int r_idx = readDataList.FindIndex(x => x.Id == scenario_id);
            if (r_idx == -1) {
                r_idx = readDataList.Count;
                readDataList.Add(new ReadData(scenario_id));
            }
            // ReadData.AddRead appends the index as given, one entry per call.
            readDataList[r_idx].AddRead(data_idx);
            SetDirty();
        }

        /// <summary>指定したシナリオが全て既読済みか判定する。</summary>
        /// <param name="scenario_id">シナリオ定義を一意に決めるID</param>
        /// <param name="all_text_num">シナリオの行数</param>
        /// <returns>全て既読済みならtrue、そうでなければfalse</returns>
        public bool IsReadScenario(int scenario_id, int all_text_num) {
            ReadData read_data = readDataList.Find(x => x.Id == scenario_id);
            // With no record for the scenario, the result is false even when all_text_num is 0.
            if (read_data == null) return false;
            // Compares only how many indexes are stored against all_text_num, not which ones; 10
            // stored entries against 10 lines gives true.
            return read_data.Idxs.Count >= all_text_num;
        }

        /// <summary>指定したシナリオの行を既読済みか判定する。</summary>
        /// <param name="scenario_id">シナリオ定義を一意に決めるID</param>
        /// <param name="data_idx">シナリオのテキストを一意に決めるID</param>
        /// <returns>既読済みならtrue、そうでなければfalse</returns>
        public bool IsRead(int scenario_id, int data_idx) {
            int r_idx = readDataList.FindIndex(x => x.Id == scenario_id);
            // A scenario with no record reads as unread; otherwise its indexes are scanned in
            // order.
            if (r_idx == -1) return false;
            return readDataList[r_idx].Idxs.Any(x => x == data_idx);
        }

        /// <summary>スロットからセーブデータを取得する</summary>
        /// <param name="slot_idx">セーブデータスロットインデクス（０はオートセーブ用）</param>
        /// <returns>セーブデータ</returns>
        public GameSaveData Load(int slot_idx) {
            // スロットに存在するかどうか
            int gs_idx = gameSaveDataList.FindIndex(x => x.SlotIdx == slot_idx);
            // A missing slot yields null, so callers must check before use.
            if (gs_idx < 0) return null;

            return gameSaveDataList[gs_idx];
        }

        /// <summary>スロットからセーブデータを削除する</summary>
        /// <param name="slot_idx">セーブデータスロットインデクス（０はオートセーブ用）</param>
        public void Delete(int slot_idx) {
            int gs_idx = gameSaveDataList.FindIndex(x => x.SlotIdx == slot_idx);
            if(gs_idx >= 0) {
                gameSaveDataList.RemoveAt(gs_idx);
            }
            // Marks the data dirty even when no slot matched and nothing was removed.
            SetDirty();
        }

        /// <summary>セーブデータが存在するかを判定する。</summary>
        /// <returns>存在ればtrue,なければfalse。</returns>
        public bool IsSaveDataAvailable() {
            // Counts every slot, including autosave slot 0, so an autosave alone makes this true.
            return gameSaveDataList.Count > 0;
        }

        #region 内部クラス
        /// <summary>ゲームプレイ情報</summary>
        [Serializable]
        public class GameSaveData {
            /// <summary>
            /// Number of ticks in a second, since a tick is 100 nanoseconds; dividing ticks by it
            /// gives whole seconds.
            /// </summary>
            private const int UNIX_TIME_SHIFT = 10000000;
            /// <summary>データスロットのインデクス</summary>
            [SerializeField]
            private int slotIdx;
            /// <summary>最後に保存した時間(unixtime)</summary>
            [SerializeField]
            private long savedTime;
            /// <summary>累積したプレイ時間</summary>
            [SerializeField]
            private float playTime;
            /// <summary>グローバル変数リスト</summary>
            [SerializeField]
            private List<KeyValueData> gdl;
            /// <summary>アイテム変数リスト</summary>
            [SerializeField]
            private List<KeyValueData> idl;
            /// <summary>メモ変数リスト</summary>
            [SerializeField]
            private List<KeyValueData> mdl;
            /// <summary>マップ変数リスト</summary>
            [SerializeField]
            private List<KeyValueData> mpdl;
            /// <summary>探索マップの進行状況</summary>
            [SerializeField]
            private SearchMapInfo smi;

            /// <summary>データスロットのインデクス</summary>
            public int SlotIdx {
                get => slotIdx;
                set => slotIdx = value;
            }

            /// <summary>最後に保存した時間</summary>
            public DateTimeOffset SavedTime {
                // Rebuilds the time from stored seconds, so the sub-second part of the saved time
                // is lost.
                get => ConvertToDateTime(savedTime);
                set => savedTime = ConvertToUnixTime(value);
            }

            /// <summary>累積されたプレイ時間</summary>
            public float PlayTime {
                get => playTime;
                set => playTime = value;
            }

            /// <summary>一時保存データのグローバル変数リスト</summary>
            public List<KeyValueData> GlobalDataList => gdl;

            /// <summary>一時保存データのアイテム変数リスト</summary>
            public List<KeyValueData> ItemDataList => idl;

            /// <summary>一時保存データのメモ変数リスト</summary>
            public List<KeyValueData> MemoDataList => mdl;

            /// <summary>一時保存データのマップ変数リスト</summary>
            public List<KeyValueData> MapDataList => mpdl;

            /// <summary>一時保存データの調査マップの現在状況</summary>
            public SearchMapInfo SearchMapInfo => smi;

            /// <summary>
            /// Every list and the map info start empty, so ApplyValues has something to clear and
            /// fill.
            /// </summary>
            public GameSaveData(int slot_idx) {
                SlotIdx = slot_idx;

                gdl = new List<KeyValueData>();
                idl = new List<KeyValueData>();
                mdl = new List<KeyValueData>();
                mpdl = new List<KeyValueData>();
                smi = new SearchMapInfo();
            }

            /// <summary>
            /// The dictionary must hold all four variable kinds; a missing key makes the indexer
            /// throw, and the lists after it are left as they were.
            /// </summary>
            public void ApplyValues(Dictionary<ScriptDefine.SCRPIT_VARIABLE, Dictionary<string, int[]>> data_dic, SearchMapInfo search_map_info) {
                ApplayValues(data_dic[ScriptDefine.SCRPIT_VARIABLE.GLOBAL], ref gdl);
                ApplayValues(data_dic[ScriptDefine.SCRPIT_VARIABLE.ITEM], ref idl);
                ApplayValues(data_dic[ScriptDefine.SCRPIT_VARIABLE.MEMO], ref mdl);
                ApplayValues(data_dic[ScriptDefine.SCRPIT_VARIABLE.MAP], ref mpdl);

                // Map progress is passed to smi.Apply rather than assigned, so smi stays the same
                // object.
                smi.Apply(search_map_info);
            }

            private void ApplayValues(Dictionary<string, int[]> data_dic, ref List<KeyValueData> dest_data) {
                // Cleared first, so keys absent from data_dic also vanish from the saved list.
                dest_data.Clear();
                foreach (var val in data_dic) {
                    // Only the first element of each value array is kept, so key "flag" with {4,
                    // 7} is stored as ("flag", 4); an empty array throws IndexOutOfRangeException.
                    dest_data.Add(new KeyValueData(val.Key, val.Value[0]));
                }
            }

            /// <summary>累積プレイ時間の文字列を取得する。</summary>
            /// <returns></returns>
            public string GetElapsedPlayTime() {
                // Rounds up to whole seconds, then formats hours as three digits capped at 999 and
                // minutes as two; leftover seconds are dropped. For example, 3725.2 becomes 3726
                // s, which is 1 h and 126 s, giving "001:02".
                int sec = Mathf.CeilToInt(PlayTime);
                const int HOUR = 3600;
                int h = Mathf.Clamp(sec / HOUR, 0, 999);
                int m = (sec % HOUR) / 60;
                return string.Format("{0:D3}:{1:D2}", h, m);
            }

            private long ConvertToUnixTime(DateTimeOffset time) {
                // The epoch is built at the local base UTC offset, and subtracting two
                // DateTimeOffsets measures the gap between instants. A time 10.5 s after that
                // epoch is 105,000,000 ticks, which becomes 10.
                var epoch_time = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeZoneInfo.Local.BaseUtcOffset);
                var shift_time = time - epoch_time;
                return (shift_time.Ticks / UNIX_TIME_SHIFT);
            }
            private DateTimeOffset ConvertToDateTime(long unix_time) {
                var epoch_time = new DateTimeOffset(1970, 1, 1, 0, 0, 0, TimeZoneInfo.Local.BaseUtcOffset);
                // Inverse of ConvertToUnixTime: turns seconds back into ticks, adds them to the
                // epoch's clock ticks and attaches the same base offset.
                return new DateTimeOffset(unix_time * UNIX_TIME_SHIFT + epoch_time.Ticks, TimeZoneInfo.Local.BaseUtcOffset);
            }
        }

        /// <summary>既読の行の記録</summary>
        [Serializable]
        public class ReadData {
            /// <summary>一意であるリスト等のID</summary>
            [SerializeField]
            private int id;

            /// <summary>一意であるデータ行のID</summary>
            [SerializeField]
            private List<int> idxs;

            /// <summary>一意であるリスト等のID</summary>
            public int Id => id;

            /// <summary>一意であるデータ行のID</summary>
            public List<int> Idxs => idxs;

            /// <summary>
            /// Starts with no read lines; lines are added only through AddRead.
            /// </summary>
            public ReadData(int scenario_id) {
                id = scenario_id;
                idxs = new List<int>();
            }

            public void AddRead(int data_idx) {
                idxs.Add(data_idx);
            }
        }

        /// <summary>特定の変数を行う際に使用するデータ</summary>
        [Serializable]
        public class KeyValueData {
            /// <summary>
            /// Public fields so that Unity's serializer stores them; ApplyValues fills key from the
            /// dictionary key and value from the first array element.
            /// </summary>
            public string key;
            public int value;

            public KeyValueData(string key, int val) {
                this.key = key;
                this.value = val;
            }
        }
        #endregion
    }
}
