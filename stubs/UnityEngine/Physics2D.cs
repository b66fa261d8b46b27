// Stand-in for Unity's 2D physics: nothing is simulated. Colliders keep their shapes and answer
// overlap queries from their world positions and sizes (rotation is not modelled); the host raises
// trigger messages between two colliders through Physics2D.SendTrigger*.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }
        public bool isTrigger { get; set; }

        /// <summary>Colliders of enabled, active objects in the scene that overlap this one (not those on
        /// its own Rigidbody2D); fills results and answers how many.</summary>
        public int OverlapCollider(ContactFilter2D contactFilter, Collider2D[] results)
        {
            var body = GetComponentInParent<Rigidbody2D>();
            int n = 0;
            foreach (var c in Host.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).ToList())
            {
                if (n >= results.Length) break;
                if (c == this || !c.enabled || (c.isTrigger && !contactFilter.useTriggers)) continue;
                if (body != null && c.GetComponentInParent<Rigidbody2D>() == body) continue;
                if (Overlaps(c)) results[n++] = c;
            }
            return n;
        }

        internal Vector2 Scale => transform.lossyScale;
        internal Vector2 Center => (Vector2)transform.position + new Vector2(offset.x * Scale.x, offset.y * Scale.y);
        /// <summary>Half the box in world units; a circle answers its radius through Radius instead.</summary>
        internal virtual Vector2 HalfSize => Vector2.zero;
        internal virtual float Radius => -1f;

        internal bool Overlaps(Collider2D o)
        {
            if (Radius >= 0f && o.Radius >= 0f) return Vector2.Distance(Center, o.Center) <= Radius + o.Radius;
            if (Radius >= 0f) return o.Overlaps(this);
            var d = o.Center - Center;
            if (o.Radius >= 0f)
            {
                var nearest = new Vector2(Mathf.Clamp(d.x, -HalfSize.x, HalfSize.x), Mathf.Clamp(d.y, -HalfSize.y, HalfSize.y));
                return Vector2.Distance(nearest, d) <= o.Radius;
            }
            return Mathf.Abs(d.x) <= HalfSize.x + o.HalfSize.x && Mathf.Abs(d.y) <= HalfSize.y + o.HalfSize.y;
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override Vector2 HalfSize => new Vector2(Mathf.Abs(size.x * Scale.x) / 2f, Mathf.Abs(size.y * Scale.y) / 2f);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override float Radius => radius * Mathf.Max(Mathf.Abs(Scale.x), Mathf.Abs(Scale.y));
    }

    public struct ContactFilter2D
    {
        public bool useTriggers;
    }

    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float gravityScale { get; set; } = 1f;
        /// <summary>The body's position is its transform's (z kept).</summary>
        public Vector2 position
        {
            get => transform.position;
            set => transform.position = new Vector3(value.x, value.y, transform.position.z);
        }
        /// <summary>No simulation: the body is there at once.</summary>
        public void MovePosition(Vector2 p) { position = p; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };
        /// <summary>The built-in layers, then each other name gets the next user layer (8 to 31) on first use,
        /// as if the project's settings listed it; -1 once those are used up.</summary>
        public static int NameToLayer(string layerName)
        {
            if (layers.TryGetValue(layerName, out var layer)) return layer;
            layer = 8 + layers.Count(p => p.Value >= 8);
            if (layer > 31) return -1;
            layers[layerName] = layer;
            return layer;
        }
    }

    public static class Physics2D
    {
        /// <summary>Host: sends OnTriggerEnter2D to the scripts of each collider's object, with the other collider.</summary>
        public static void SendTriggerEnter(Collider2D a, Collider2D b) { Send("OnTriggerEnter2D", a, b); }
        /// <summary>Host: sends OnTriggerStay2D, as each physics step does while the two overlap.</summary>
        public static void SendTriggerStay(Collider2D a, Collider2D b) { Send("OnTriggerStay2D", a, b); }
        /// <summary>Host: sends OnTriggerExit2D.</summary>
        public static void SendTriggerExit(Collider2D a, Collider2D b) { Send("OnTriggerExit2D", a, b); }

        static void Send(string message, Collider2D a, Collider2D b)
        {
            Host.Send(a.gameObject, message, b);
            if (b.gameObject != a.gameObject) Host.Send(b.gameObject, message, a);
        }
    }
}
