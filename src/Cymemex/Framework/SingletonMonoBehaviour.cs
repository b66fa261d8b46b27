using UnityEngine;

namespace Cymemex.Framework
{
    /// <summary>
    /// シングルトンのMonoBehaviour
    /// The first instance to wake becomes I; a later one is destroyed by checkInstance.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T I {
            get {
                if (instance == null) {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }

        /// <summary>
        /// インスタンスの重複チェック
        /// </summary>
        /// <returns>このインスタンスが唯一ならtrue、二つ目なら破棄してfalse</returns>
        protected bool checkInstance()
        {
            if (instance == null || instance == this) {
                instance = this as T;
                return true;
            }
            Destroy(gameObject);
            return false;
        }
    }
}
