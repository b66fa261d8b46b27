/*
 * Recursive extension methods over the Transform hierarchy: a depth-first search by name and a
 * layer setter.
 */
using UnityEngine;

namespace Cymemex.Utils
{
    /// <summary>
    /// 階層をたどる拡張
    /// </summary>
    public static class HierarchyExtensions
    {
        /// <summary>
        /// 子孫から名前の一致するTransformを探す（深さ優先、見つからなければnull）
        /// </summary>
        public static Transform FindRecursive(this Transform transform, string name)
        {
            for (int i = 0; i < transform.childCount; i++)
            {
                var child = transform.GetChild(i);
                // Each child is compared before its subtree is searched, and that whole subtree
                // before the next sibling, so the first match in hierarchy order wins; the
                // starting transform is never compared.
                if (child.name == name)
                {
                    return child;
                }
                var found = child.FindRecursive(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// 自身と子孫すべてのレイヤーを設定する
        /// </summary>
        public static void SetLayerRecursively(this GameObject game_object, int layer)
        {
            game_object.layer = layer;
            // Enumerating a Transform gives only its direct children; the recursion reaches the
            // rest.
            foreach (Transform child in game_object.transform)
            {
                child.gameObject.SetLayerRecursively(layer);
            }
        }
    }
}
