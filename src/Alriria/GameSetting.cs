/*
 * Persistent player settings kept as small int fields. Typed properties wrap them: enums are cast
 * to and from int, and booleans are stored as 1 or 0. Every setter except ScreenMode marks the
 * data dirty only when the stored value actually changes. Both constructors fill in defaults
 * through these setters via Regstration, and the parameterless one picks Japanese as the language.
 */
using Cymemex.SaveData;
using UnityEngine;
using Cymemex.Framework.Localize;

namespace Alriria {
    /// <summary>
    /// ゲーム設定情報
    /// </summary>
    [System.Serializable]
    public class GameSetting : SaveDataBase {
        /// <summary>文字送り</summary>
        [SerializeField]
        private int ts;
        /// <summary>オート文字送り</summary>
        [SerializeField]
        private int ats;
        /// <summary>ウィンドウ透過度</summary>
        [SerializeField]
        private int wt;
        /// <summary>スキップ種類</summary>
        [SerializeField]
        private int st;
        /// <summary>選択肢登場後、スキップ再開するか</summary>
        [SerializeField]
        private int sst;
        /// <summary>選択肢登場後、オートプレイを再開するか</summary>
        [SerializeField]
        private int sat;
        /// <summary>既読文字を色付けするか</summary>
        [SerializeField]
        private int ar;
        /// <summary>言語モード</summary>
        [SerializeField]
        private LocalizeModel.Language lng;

        /// <summary>フルスクリーン設定</summary>
        [SerializeField]
        private int fs;
        /// <summary>マスター音量</summary>
        [SerializeField]
        private int mv;
        /// <summary>環境音音量</summary>
        [SerializeField]
        private int env;
        /// <summary>BGM音量</summary>
        [SerializeField]
        private int bgv;
        /// <summary>SE音量</summary>
        [SerializeField]
        private int sev;
        /// <summary>マスター音声音量</summary>
        [SerializeField]
        private int mvov;
        /// <summary>生駒の声音量</summary>
        [SerializeField]
        private int ikvov;
        /// <summary>桜井の声音量</summary>
        [SerializeField]
        private int savov;
        /// <summary>白石の声音量</summary>
        [SerializeField]
        private int shvov;

        /// <summary>文字送りの速度</summary>
        public int TextSpeed { 
            get { return ts;  }
            // Compares before writing, so assigning the current speed leaves the data clean; the
            // other int setters follow the same pattern.
            set { if (ts != value) { ts = value; SetDirty(); } }
        }
        /// <summary>オート文字送りの速度</summary>
        public int AutoPlayTextSpeed {
            get { return ats; }
            set { if (ats != value) { ats = value; SetDirty(); } }
        }
        /// <summary>ウィンドウ透過度</summary>
        public int WindowTransparency { 
            get { return wt; }
            set { if (wt != value) { wt = value; SetDirty(); } }
        }
        /// <summary>スキップ種類</summary>
        public AppDefine.SkipType SkipType { 
            // The stored int is cast straight to the enum, so a number outside the enum comes back
            // as an undefined member.
            get { return (AppDefine.SkipType)st; }
            set { if (st != (int)value) { st = (int)value; SetDirty(); } }
        }
        /// <summary>選択肢登場後、スキップ再開するか</summary>
        public bool ContinueSkipAfterSelection {
            // Only a stored 1 reads as true; 0 or any other number reads as false.
            get { return sst == 1 ? true:false; } 
            // The setter converts to 1 or 0 first and compares that, so assigning the current
            // value leaves the data clean.
            set { if (sst != (value ? 1 : 0)) { sst = value ? 1 : 0; SetDirty(); } }
        }
        /// <summary>選択肢登場後、オートプレイを再開するか</summary>
        public bool ContinueAutoPlayAfterSelection {
            get { return sat == 1 ? true : false; }
            set { if (sat != (value ? 1 : 0)) { sat = value ? 1 : 0; SetDirty(); } }
        }
        /// <summary>既読かどうか、文字の色を変更するか</summary>
        public bool IsChangeAlreadyTextColor { 
            get { return ar == 1 ? true : false; }
            set { if (ar != (value ? 1 : 0)) { ar = value ? 1 : 0; SetDirty(); } }
        }
        /// <summary>言語モード</summary>
        public LocalizeModel.Language Language {
            get { return lng; }
            set { if (lng != value) { lng = value; SetDirty(); } }
        }

        /// <summary>画面の補正モード</summary>
        public AppDefine.ScreenMode ScreenMode { 
            get { return (AppDefine.ScreenMode)fs; }
            // Unlike the other setters, this one writes and calls SetDirty even when the value is
            // unchanged.
            set { fs = (int)value; SetDirty(); }
        }
        /// <summary>マスター音量</summary>
        public int MasterVolume {
            get { return mv; }
            set { if (mv != value) { mv = value; SetDirty(); } }
        }
        /// <summary>環境音音量</summary>
        public int EnvironmentVolume {
            get { return env; }
            set { if (env != value) { env = value; SetDirty(); } }
        }
        /// <summary>BGM音量</summary>
        public int BgmVolume {
            get { return bgv; }
            set { if (bgv != value) { bgv = value; SetDirty(); } }
        }
        /// <summary>SE音量</summary>
        public int SeVolume {
            get { return sev; }
            set { if (sev != value) { sev = value; SetDirty(); } }
        }
        /// <summary>マスター音声音量</summary>
        public int MasterVoiceVolume {
            get { return mvov; }
            set { if(mvov != value) { mvov = value; SetDirty(); } }
        }
        /// <summary>生駒の声音量</summary>
        public int IkomaVoiceVolume {
            get { return ikvov; }
            set { if (ikvov != value) { ikvov = value; SetDirty(); } }
        }
        /// <summary>桜井の声音量</summary>
        public int SakuraiVoiceVolume {
            get { return savov; }
            set { if (savov != value) { savov = value; SetDirty(); } }
        }
        /// <summary>白石の声音量</summary>
        public int ShiraishiVoiceVolume {
            get { return shvov; }
            set { if(shvov != value) { shvov = value; SetDirty(); } }
        }

        public GameSetting() {
            // Delegates to the same default routine as the other constructor, with Jpn as the
            // language.
            Regstration(LocalizeModel.Language.Jpn);
        }
        public GameSetting(LocalizeModel.Language init_lang) {
            Regstration(init_lang);
        }

        /// <summary>変数を登録</summary>
        private void Regstration(LocalizeModel.Language init_lang) {
            // FloorToInt on these literals yields plain integers: 5f gives 5, and 30.000002f below
            // gives 30.
            TextSpeed = Mathf.FloorToInt(5f);
            AutoPlayTextSpeed = Mathf.FloorToInt(50f);

            WindowTransparency = Mathf.FloorToInt(100f);

            // Defaults go through the properties rather than the fields, so each default that
            // differs from the zeroed field calls SetDirty.
            SkipType = AppDefine.SkipType.ONLY_ALREADY;
            ContinueSkipAfterSelection = true;
            ContinueAutoPlayAfterSelection = true;
            IsChangeAlreadyTextColor = true;

            // If init_lang equals the enum's zero value, the comparison in the setter records no
            // change for it.
            Language = init_lang;

            // ScreenMode always calls SetDirty, so every newly constructed instance ends up dirty.
            ScreenMode = AppDefine.ScreenMode.Windowed_HD720;
            MasterVolume = Mathf.FloorToInt(50f);
            EnvironmentVolume = Mathf.FloorToInt(30.000002f);
            BgmVolume = Mathf.FloorToInt(30.000002f);
            SeVolume = Mathf.FloorToInt(30.000002f);
            MasterVoiceVolume = Mathf.FloorToInt(50f);
            // The three per-voice values start at 200, four times the master voice default of 50.
            IkomaVoiceVolume = Mathf.FloorToInt(200f);
            SakuraiVoiceVolume = Mathf.FloorToInt(200f);
            ShiraishiVoiceVolume = Mathf.FloorToInt(200f);
        }
    }
}
