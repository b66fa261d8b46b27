/*
 * Menu button carrying an inspector-set type, GALLERY or ENDING, exposed read-only through Type
 * for callers to branch on.
 */
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Utility;

namespace Alriria
{
    /// <summary>
    /// エクストラメニューのボタンクラス
    /// </summary>
    public class ExtraMenuButton : BaseMenuButton
    {
        public enum BUTTON_TYPE
        {
            GALLERY = 0,
            ENDING,
        }
        public BUTTON_TYPE Type => type;
        [SerializeField] private BUTTON_TYPE type = default;
    }
}
