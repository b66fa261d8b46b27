// Stand-in for Unity's renderers and sorting layers: nothing is drawn; values are kept so the game
// reads back what it set.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        Material mat;
        public bool enabled { get; set; } = true;
        /// <summary>The renderer's own material: a blank one until set.</summary>
        public Material material { get => mat ?? (mat = new Material { name = "Default (Instance)" }); set => mat = value; }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public static class SortingLayer
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int> { { "Default", 0 } };
        /// <summary>A layer name gets its id on first use, as if the project's settings listed it.</summary>
        public static int NameToID(string name)
        {
            if (!ids.TryGetValue(name, out var id)) ids[name] = id = ids.Count;
            return id;
        }
    }
}
