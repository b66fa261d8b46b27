using UnityEngine;

namespace Cymemex.Framework.Localize
{
    /// <summary>
    /// ローカライズされたラベルを表示するテキスト
    /// Puts the text of a label or an ID of the sheet sheetName, in AppMain.currentLanguage, on
    /// the SuperTextMesh of its object: the label set in the inspector when it wakes, then each
    /// label or ID it is given.
    /// </summary>
    [RequireComponent(typeof(SuperTextMesh))]
    public class STMLocalizeText : MonoBehaviour
    {
        [SerializeField]
        private string sheetName = "LocalizeData_system";   // シート名
        [SerializeField]
        private string label = "";                          // ラベル（空なら起動時に何もしない）

        private void Awake()
        {
            if (!string.IsNullOrEmpty(label)) {
                UpdateLocalizeText(label);
            }
        }

        /// <summary>
        /// ラベルで表示を更新する
        /// </summary>
        public void UpdateLocalizeText(string localize_label)
        {
            label = localize_label;
            SetText(Core.I.App.localizeModel.GetText(sheetName, localize_label, AppMain.currentLanguage));
        }

        /// <summary>
        /// IDで表示を更新する
        /// </summary>
        public void UpdateLocalizeText(int localize_id)
        {
            SetText(Core.I.App.localizeModel.GetText(sheetName, localize_id, AppMain.currentLanguage));
        }

        private void SetText(string text)
        {
            GetComponent<SuperTextMesh>().text = text;
        }
    }
}
