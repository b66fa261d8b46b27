// Stand-in for Unity's renderers, colliders and Animator: nothing is drawn or simulated; values
// are kept so the game reads back what it set.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
    }

    public class Collider2D : Behaviour { }

    public class Animator : Behaviour
    {
        public string CurrentState { get; private set; } = string.Empty;
        public void Play(string stateName) { CurrentState = stateName; }
    }
}
