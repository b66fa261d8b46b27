/*
 * Copies the string of a UI Text into a SuperTextMesh and mirrors the Text's enabled state onto
 * the mesh's GameObject. This happens once in LateUpdate after enabling or after UpdateText is
 * called.
 */
using UnityEngine;
using UnityEngine.UI;

public class STMUITextUpdater : MonoBehaviour
{
    public Text uiText;
    public SuperTextMesh stm;

    private bool needsUpdate = true;

    private void OnEnable()
    {
        needsUpdate = true;
    }

    private void LateUpdate()
    {
        if (needsUpdate)
        {
            needsUpdate = false;
            stm.text = uiText.text;
            stm.gameObject.SetActive(uiText.enabled);
        }
    }

    public void UpdateText()
    {
        needsUpdate = true;
    }
}
