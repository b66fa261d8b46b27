/*
 * Extension methods that create a child under a given GameObject, either as a clone of a prefab
 * component or as a new empty object.
 */
using UnityEngine;

namespace Cymemex.Framework
{
    /// <summary>
    /// GameObjectの子オブジェクト生成
    /// </summary>
    public static class GameObjectExtensions
    {
        /// <summary>
        /// プレハブを子として生成し、そのコンポーネントを返す
        /// </summary>
        public static T InstantiateAsChild<T>(this GameObject parent, T prefab) where T : Component
        {
            // With false, the clone keeps the prefab's local position, rotation and scale relative
            // to the parent. The value returned is the clone's component of type T.
            return Object.Instantiate(prefab, parent.transform, false);
        }

        /// <summary>
        /// 空のGameObjectを子として生成する
        /// </summary>
        public static GameObject AddNewGameObject(this GameObject parent, string name)
        {
            var go = new GameObject(name);
            // With false, the new object's zero position, identity rotation and unit scale stay
            // local, so it sits at the parent's origin.
            go.transform.SetParent(parent.transform, false);
            return go;
        }
    }
}
