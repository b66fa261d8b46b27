/*
 * Shows or hides a name plate and writes the speaker's name into the text component found among
 * its children on Awake. The default argument clears the text.
 */
using UnityEngine;

namespace Alriria
{
    public class NamePlateController : MonoBehaviour
    {
        private SuperTextMesh nameText = default;

        private void Awake()
        {
            nameText = GetComponentInChildren<SuperTextMesh>();
        }

        public void SetName(string name_str = "")
        {
            nameText.text = name_str;
        }

        public void SetVisible(bool is_visible)
        {
            gameObject.SetActive(is_visible);
        }
    }
}
