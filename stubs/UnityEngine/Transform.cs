// Stand-in for UnityEngine.Transform and RectTransform: the parent/child hierarchy and positions
// (world position is the parents' positions added up; rotation and scale are kept as values).
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        /// <summary>
        /// Rotation here is the local rotation and ignores the parents, unlike Unity, which
        /// combines it with the parents' rotations.
        /// </summary>
        public Quaternion rotation { get => localRotation; set => localRotation = value; }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => localEulerAngles; set => localEulerAngles = value; }
        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 position
        {
            // World position here only adds up the parents' local positions and ignores their
            // rotation and scale, unlike Unity, which applies them.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
        /// <summary>
        /// These are fixed world axes here however the transform is turned, unlike Unity, which
        /// rotates them with it.
        /// </summary>
        public Vector3 right => Vector3.right;
        public Vector3 up => Vector3.up;
        public Vector3 forward => Vector3.forward;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public Transform root => parent == null ? this : parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        internal void CopyFrom(Transform other)
        {
            localPosition = other.localPosition; localScale = other.localScale; localRotation = other.localRotation;
            parentTransform = other.parentTransform;
            if (parentTransform != null) parentTransform.children[parentTransform.children.IndexOf(other)] = this;
            children.AddRange(other.children);
            foreach (var c in children) c.parentTransform = this;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTransform) return;
            var world = position;
            var before = gameObject.Hierarchy().Select(g => g.activeInHierarchy).ToList();
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Host.RemoveRoot(gameObject);
            parentTransform = p;
            if (p != null)
            {
                p.children.Add(this);
                if (p.gameObject.dontDestroyOnLoad) gameObject.dontDestroyOnLoad = true;
                if (p.gameObject.inScene && !gameObject.inScene) Host.EnterScene(gameObject);
            }
            else if (gameObject.inScene) Host.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            Host.OnActiveChanged(gameObject, before);
        }

        /// <summary>
        /// A root gives 0 here, unlike Unity, which gives its index among the scene's roots.
        /// </summary>
        public int GetSiblingIndex() { return parent == null ? 0 : parent.children.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Mathf.Clamp(index, 0, parent.children.Count), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}
