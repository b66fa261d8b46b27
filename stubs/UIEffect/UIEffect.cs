// Stand-in for UI Effect (Coffee): UIEffect and UITransitionEffect keep the values the game sets;
// nothing is drawn.
using UnityEngine;

namespace Coffee.UIEffects
{
    public class UIEffect : MonoBehaviour
    {
        public float effectFactor = 1f;
    }

    public class UITransitionEffect : MonoBehaviour
    {
        public float effectFactor = 1f;
        public Texture transitionTexture;
    }
}
