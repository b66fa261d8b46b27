/*
 * Collects load operations under string keys and, as an enumerator, keeps a coroutine waiting
 * while any of them is not done. MoveNext polls every operation's IsDone, which also starts any
 * that have not begun. After the wait, assets are read back by key; Dispose only drops the
 * operations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AssetBundles.Manager;
using UnityEngine;

namespace Cymemex.AssetBundle
{
    /// <summary>
    /// 複数の読込処理をまとめて待つ（yield returnで全て完了するまで待機）
    /// </summary>
    public class AssetBundleLoader : IEnumerator
    {
        private readonly Dictionary<string, AssetBundleLoadOperation> operationList = new Dictionary<string, AssetBundleLoadOperation>();

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return operationList.Values.Any(x => !x.IsDone());
        }

        public void Reset()
        {
        }

        public void AddOperation(string key, AssetBundleLoadOperation operation)
        {
            // A repeated key replaces the earlier operation, which is then no longer waited on or
            // reachable.
            operationList[key] = operation;
        }

        /// <summary>
        /// キーが無いか読込に失敗していればnull
        /// </summary>
        public T GetAsset<T>(string key) where T : Object
        {
            AssetBundleLoadOperation operation;
            if (!operationList.TryGetValue(key, out operation)) {
                return null;
            }
            return operation.GetAsset<T>();
        }

        public void Dispose()
        {
            operationList.Clear();
        }
    }
}
