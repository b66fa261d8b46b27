/*
 * Applies line-break rules to SuperTextMesh output for Korean and Simplified or Traditional
 * Chinese. After each rebuild it finds characters from the follow list that would start a line and
 * moves them back onto the end of the previous line. It then widens the RectTransform by one font
 * size per moved character and rebuilds. The added width builds up in resizedSize across rebuilds
 * until the text is undrawn, when the size captured in Awake is restored.
 */
using Cymemex;
using Cymemex.Framework.Localize;
using UnityEngine;

public class STMProhibitionProcess : MonoBehaviour
{
    // ()[]｝〕〉》」』】〙〗　は追い出し禁則
    const string LINEBREAK_FOLLOW_LIST =
        ")]｝〕〉》」』】〙〗ヽヾーァィゥェォッャュョヮヵヶぁぃぅぇぉっゃゅょゎゕゖㇰㇱㇲㇳㇴㇵㇶㇷㇸㇹㇺㇻㇼㇽㇾㇿ々‐゠〜?!・、%,.:;。！？］）：；＝}％，．";
    // 「(なし)は追い込み禁則」
    const string LINEBREAK_LEAD_LIST = "";

    private SuperTextMesh superTextMesh;
    private RectTransform rtf;
    private Vector2 initialSize;
    private Vector2 resizedSize;

    private void Awake()
    {
        rtf = GetComponent<RectTransform>();
        initialSize = rtf.sizeDelta;
        resizedSize = initialSize;
        superTextMesh = GetComponent<SuperTextMesh>();
        superTextMesh.OnRebuildEvent += OnRebuild;
        superTextMesh.OnUndrawnEvent += OnUnDrawn;
    }

    private void OnDestroy()
    {
        if (superTextMesh != null)
        {
            superTextMesh.OnRebuildEvent -= OnRebuild;
            superTextMesh.OnUndrawnEvent -= OnUnDrawn;
        }
    }

    private void OnRebuild()
    {
        // 中国語＆韓国語でない場合は禁則しない
        if(!IsRequireProhibitionLanguage())
        {
            return;
        }

        int lineOffset = 0;
        // Works on a copy of the wrapped text, so the swaps only take effect when the array is
        // written back below.
        char[] textCharacters = string.Copy(superTextMesh.hyphenedText).ToCharArray();
        for (int i = 0, length = textCharacters.Length; i < length; i++)
        {
            if (textCharacters[i].Equals('\n'))
            {
                // A swap moves the newline one place right, and the loop then checks it again, so
                // a whole run is pushed up. For example, あ\n。。 becomes あ。\n。 and then あ。。\n, with
                // lineOffset at 2.
                bool canFollow = i + 1 < length && LINEBREAK_FOLLOW_LIST.Contains(textCharacters[i + 1].ToString());
                if (canFollow)
                {
                    char next = textCharacters[i + 1];
                    textCharacters[i] = next;
                    textCharacters[i + 1] = '\n';
                    lineOffset++;
                    continue;
                }

                bool canLead = i - 1 > 0 && i + 1 < length
                    && LINEBREAK_LEAD_LIST.Contains(textCharacters[i - 1].ToString());
                if (canLead)
                {
                    char next = textCharacters[i + 1];
                    textCharacters[i] = next;
                    textCharacters[i + 1] = '\n';
                    lineOffset++;
                }
            }
        }

        if (lineOffset > 0)
        {
            superTextMesh.hyphenedText = new string(textCharacters);
            superTextMesh.hyphenedText.Trim();
            // Width grows by the font size for each moved character; a size of 32 and two moves
            // add 64.
            resizedSize.x += superTextMesh.size * lineOffset;
            rtf.sizeDelta = resizedSize;
            superTextMesh.Rebuild();
        }
    }

    public void OnUnDrawn()
    {
        // 中国語＆韓国語でない場合は禁則しない
        if (IsRequireProhibitionLanguage())
        {
            rtf.sizeDelta = initialSize;
            resizedSize = initialSize;
        }
    }

    private bool IsRequireProhibitionLanguage()
    {
        // Reads the current language on every call, so a language switch takes effect on the next
        // rebuild.
        return AppMain.currentLanguage == LocalizeModel.Language.Ko_Kr ||
            AppMain.currentLanguage == LocalizeModel.Language.Zh_Cn ||
            AppMain.currentLanguage == LocalizeModel.Language.Zh_Tw;
    }
}
