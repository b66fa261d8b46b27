/*
 * Shows an option row in an on or off look. It copies the background sprite, plus one color for
 * both icon and text, from the first configured entry whose flag matches. The chosen flag is kept
 * so that reshowing the row reapplies the same look.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

namespace Alriria
{
    public class MessageOptionController : MonoBehaviour
    {
        [SerializeField]
        private Image bg = default;
        [SerializeField]
        private Image iconImg = default;
        [SerializeField]
        private SuperTextMesh stmTxt = default;

        [SerializeField]
        private List<OptionData> optionDataList = default;

        private bool isEnable = false;

        public void SetActive(bool is_on)
        {
            isEnable = is_on;
            // Entries must cover both flag values, and the first match in list order wins.
            var data = optionDataList.Find(x => x.isEnable == is_on);
            bg.sprite = data.bg;
            iconImg.color = data.color;
            stmTxt.color = data.color;
            stmTxt.Rebuild();
        }

        public void ChangeVisible(bool is_on)
        {
            gameObject.SetActive(is_on);

            if (is_on)
            {
                SetActive(isEnable);
            }
        }

        [System.Serializable]
        private class OptionData
        {
            public bool isEnable = default;
            public Sprite bg = default;
            public Color color = default;
        }
    }
}
