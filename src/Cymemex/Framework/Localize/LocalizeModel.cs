using System.Collections.Generic;

namespace Cymemex.Framework.Localize
{
    /// <summary>
    /// ローカライズデータ
    /// Looks texts up by sheet name and row, in the language that the caller passes (usually
    /// AppMain.currentLanguage). A row found by its LABEL or by its ID gives the text of that
    /// language; an empty text falls back to the settings' default language, and a missing sheet
    /// or row gives the label itself, so a model built without data shows the raw labels.
    /// </summary>
    public class LocalizeModel
    {
        /// <summary>
        /// 言語
        /// Stored as an int in the game settings, so the values must not change.
        /// </summary>
        public enum Language
        {
            Jpn = 0,        // 日本語
            Usa = 1,        // 英語
            Kr = 2,         // 韓国語
            Zh_Cn = 3,      // 中国語（簡体字）
            Zh_Tw = 4,      // 中国語（繁体字）
            /// <summary>
            /// Another name for Kr, so a check against either name holds for Korean.
            /// </summary>
            Ko_Kr = Kr,     // 韓国語（別名）
        }

        private Dictionary<string, Dictionary<string, Entity_LocalizeData.Param>> labelTable;   // シート名 → ラベル → 行
        private Dictionary<string, Dictionary<int, Entity_LocalizeData.Param>> idTable;         // シート名 → ID → 行
        private Language defaultLanguage;                                                       // 代替言語

        /// <summary>
        /// データ無しで生成（ラベルをそのまま返す）
        /// </summary>
        public LocalizeModel()
        {
            labelTable = new Dictionary<string, Dictionary<string, Entity_LocalizeData.Param>>();
            idTable = new Dictionary<string, Dictionary<int, Entity_LocalizeData.Param>>();
            defaultLanguage = Language.Jpn;
        }

        /// <summary>
        /// マスターデータから生成
        /// The first row wins when a label or an ID repeats within a sheet.
        /// </summary>
        /// <param name="data">ローカライズデータ</param>
        /// <param name="settings">ローカライズ設定</param>
        public LocalizeModel(Entity_LocalizeData data, LocalizeSettings settings) : this()
        {
            defaultLanguage = settings.defaultLanguage;
            foreach (var sheet in data.sheets)
            {
                if (string.IsNullOrEmpty(sheet.name) || labelTable.ContainsKey(sheet.name))
                {
                    continue;
                }
                var by_label = new Dictionary<string, Entity_LocalizeData.Param>();
                var by_id = new Dictionary<int, Entity_LocalizeData.Param>();
                foreach (var param in sheet.list)
                {
                    if (!string.IsNullOrEmpty(param.LABEL) && !by_label.ContainsKey(param.LABEL))
                    {
                        by_label.Add(param.LABEL, param);
                    }
                    if (!by_id.ContainsKey(param.ID))
                    {
                        by_id.Add(param.ID, param);
                    }
                }
                labelTable.Add(sheet.name, by_label);
                idTable.Add(sheet.name, by_id);
            }
        }

        /// <summary>
        /// テキスト取得（ラベル指定）
        /// </summary>
        /// <param name="sheet_name">シート名（"LocalizeData_name" など）</param>
        /// <param name="label">ラベル</param>
        /// <param name="language">言語</param>
        /// <returns>その言語のテキスト。見つからない場合はラベル</returns>
        public string GetText(string sheet_name, string label, Language language)
        {
            Dictionary<string, Entity_LocalizeData.Param> sheet;
            Entity_LocalizeData.Param param;
            if (labelTable.TryGetValue(sheet_name, out sheet) && sheet.TryGetValue(label, out param))
            {
                return SelectText(param, language, label);
            }
            return label;
        }

        /// <summary>
        /// テキスト取得（ID指定）
        /// </summary>
        /// <param name="sheet_name">シート名（"LocalizeData_scenario" など）</param>
        /// <param name="id">ID</param>
        /// <param name="language">言語</param>
        /// <returns>その言語のテキスト。見つからない場合はIDの文字列</returns>
        public string GetText(string sheet_name, int id, Language language)
        {
            Dictionary<int, Entity_LocalizeData.Param> sheet;
            Entity_LocalizeData.Param param;
            if (idTable.TryGetValue(sheet_name, out sheet) && sheet.TryGetValue(id, out param))
            {
                return SelectText(param, language, id.ToString());
            }
            return id.ToString();
        }

        /// <summary>
        /// 行から言語のテキストを選ぶ（空なら代替言語、それも空ならラベル）
        /// </summary>
        private string SelectText(Entity_LocalizeData.Param param, Language language, string label)
        {
            var text = GetColumnText(param, language);
            if (string.IsNullOrEmpty(text))
            {
                text = GetColumnText(param, defaultLanguage);
            }
            return string.IsNullOrEmpty(text) ? label : text;
        }

        /// <summary>
        /// 言語に対応する列のテキスト
        /// </summary>
        private static string GetColumnText(Entity_LocalizeData.Param param, Language language)
        {
            switch (language)
            {
                case Language.Jpn:
                    return param.JPN;
                case Language.Usa:
                    return param.USA;
                case Language.Kr:
                    return param.KR;
                case Language.Zh_Cn:
                    return param.ZH_CN;
                case Language.Zh_Tw:
                    return param.ZH_TW;
                default:
                    return null;
            }
        }
    }
}
