/*
 * Sets this object's Image sprite in Awake to the logo listed for the current language. With no
 * matching entry the sprite becomes null, and with duplicates the first listed entry wins.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria
{
    public class TitleLogoController : MonoBehaviour
    {
        [System.Serializable]
        class LocalizedLogoData
        {
            public LocalizeModel.Language language;
            public Sprite logoImg;
        }
        [SerializeField]
        List<LocalizedLogoData> localizedLogoList;

        void Awake()
        {
            var image = GetComponent<Image>();
            image.sprite = localizedLogoList.Find(x => x.language.Equals(Cymemex.AppMain.currentLanguage))?.logoImg;
        }
    }
}
