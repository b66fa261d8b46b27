/*
 * Loads asset bundles from files under a base path set by Initialize, caches each by name, and
 * loads single assets from them as operations a coroutine can yield on. Initialize must run first,
 * since LoadAssetBundle combines baseBundlePath with the bundle name. An operation does nothing
 * until IsDone is first called; that call opens the bundle if needed and starts the asset request,
 * and MoveNext calls IsDone, so yielding the operation drives it. A missing bundle marks the
 * operation done with an error, and GetAsset then returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace AssetBundles.Manager
{
    /// <summary>
    /// アセットバンドルの読込管理
    /// Bundles are read from StreamingAssets/(platform name)/(bundle name) and kept loaded by name.
    /// </summary>
    public static class AssetBundleManager
    {
        private static string baseBundlePath;
        /// <summary>
        /// Cache of opened bundles by name; an entry is added only after a successful load.
        /// </summary>
        private static readonly Dictionary<string, AssetBundle> loadedAssetBundles = new Dictionary<string, AssetBundle>();

        /// <summary>
        /// 読込元の初期化
        /// </summary>
        public static IEnumerator Initialize()
        {
            // Initialize is an iterator, so this body runs only once it is iterated, for example
            // by StartCoroutine; it finishes in that first step.
            baseBundlePath = Path.Combine(Application.streamingAssetsPath, Utility.GetPlatformName());
            Debug.Log("AssetBundleManager: " + baseBundlePath);
            yield break;
        }

        /// <summary>
        /// 読込済みでなければ読み込む（失敗時はnull）
        /// </summary>
        public static AssetBundle LoadAssetBundle(string bundle_name)
        {
            AssetBundle bundle;
            // A cached entry that Unity reports as null is loaded again, and its slot is
            // overwritten.
            if (loadedAssetBundles.TryGetValue(bundle_name, out bundle) && bundle != null) {
                return bundle;
            }
            // Failed loads are not cached, so each later call for the same name tries the file
            // again.
            bundle = AssetBundle.LoadFromFile(Path.Combine(baseBundlePath, bundle_name));
            if (bundle != null) {
                loadedAssetBundles[bundle_name] = bundle;
            }
            return bundle;
        }

        public static AssetBundleLoadAssetOperation LoadAssetAsync(string bundle_name, string asset_name, Type type)
        {
            // Nothing is loaded here; the work starts on the operation's first IsDone call.
            return new AssetBundleLoadAssetOperation(bundle_name, asset_name, type);
        }
    }

    /// <summary>
    /// 読込処理（コルーチンでyieldして完了を待つ）
    /// </summary>
    public abstract class AssetBundleLoadOperation : IEnumerator
    {
        public object Current { get { return null; } }

        /// <summary>
        /// Returns true while not done, so a coroutine yielding the operation waits one frame per
        /// step; Current is always null.
        /// </summary>
        public bool MoveNext()
        {
            return !IsDone();
        }

        /// <summary>
        /// Does nothing, so an operation cannot be rewound.
        /// </summary>
        public void Reset()
        {
        }

        public abstract bool IsDone();

        public abstract T GetAsset<T>() where T : UnityEngine.Object;
    }

    /// <summary>
    /// アセット一つの読込
    /// </summary>
    public class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
    {
        private readonly string bundleName;
        private readonly string assetName;
        private readonly Type type;
        private AssetBundleRequest request;
        private bool isError;

        public AssetBundleLoadAssetOperation(string bundle_name, string asset_name, Type type)
        {
            bundleName = bundle_name;
            assetName = asset_name;
            this.type = type;
        }

        public override bool IsDone()
        {
            // Runs only once, because this block sets either request or isError and later calls
            // skip it.
            if (request == null && !isError) {
                var bundle = AssetBundleManager.LoadAssetBundle(bundleName);
                if (bundle == null) {
                    isError = true;
                } else {
                    request = bundle.LoadAssetAsync(assetName, type);
                }
            }
            // After an error request stays null, so isError must be tested first for this line to
            // be reached safely.
            return isError || request.isDone;
        }

        public override T GetAsset<T>()
        {
            // This IsDone call also starts the load if nothing has polled yet; before completion
            // null is returned and nothing is logged.
            if (!IsDone() || isError) {
                return null;
            }
            // A missing asset and one that cannot be cast to T both come back null and are logged.
            var asset = request.asset as T;
            if (asset == null) {
                Debug.LogError($"Asset not found: {bundleName}/{assetName}");
            }
            return asset;
        }
    }
}
