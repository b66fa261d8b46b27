/*
 * Names the game's bundles and turns asset requests into load operations on them.
 * PreLoadAssetBundle opens the master data, BGM and SE bundles, one per frame step, so later loads
 * from them find them cached; the voice bundle is opened on first use. The typed helpers fix both
 * the bundle and the asset type for each kind.
 */
using System.Collections;
using AssetBundles.Manager;
using UnityEngine;

namespace Cymemex.AssetBundle
{
    /// <summary>
    /// ゲームで使うアセットバンドル名の定義と読込処理の生成
    /// </summary>
    public static class LoadAssetBundle
    {
        private const string MASTER_DATA_BUNDLE = "masterdata";
        private const string BGM_BUNDLE = "sound/bgm";
        private const string SE_BUNDLE = "sound/se";
        private const string VOICE_BUNDLE = "sound/voice";

        // 起動時に読み込んでおくバンドル
        private static readonly string[] PRELOAD_BUNDLES = { MASTER_DATA_BUNDLE, BGM_BUNDLE, SE_BUNDLE };

        public static IEnumerator PreLoadAssetBundle()
        {
            foreach (var bundle_name in PRELOAD_BUNDLES) {
                // The result is dropped; a bundle that fails here is retried by the first
                // operation that needs it.
                AssetBundleManager.LoadAssetBundle(bundle_name);
                yield return null;
            }
        }

        /// <summary>
        /// バンドル名かファイル名が空ならnull
        /// </summary>
        public static AssetBundleLoadAssetOperation LoadOperation<T>(string bundle_name, string file_name) where T : Object
        {
            // Callers get null instead of an operation and must check before yielding it or adding
            // it to a loader.
            if (string.IsNullOrEmpty(bundle_name) || string.IsNullOrEmpty(file_name)) {
                return null;
            }
            return AssetBundleManager.LoadAssetAsync(bundle_name, file_name, typeof(T));
        }

        public static AssetBundleLoadAssetOperation LoadMasterDataOperation(string name)
        {
            // Master data is requested as ScriptableObject; GetAsset<T> can cast it to the
            // concrete type.
            return LoadOperation<ScriptableObject>(MASTER_DATA_BUNDLE, name);
        }

        public static AssetBundleLoadAssetOperation LoadBgmOperation(string name)
        {
            return LoadOperation<AudioClip>(BGM_BUNDLE, name);
        }

        public static AssetBundleLoadAssetOperation LoadSeOperation(string name)
        {
            return LoadOperation<AudioClip>(SE_BUNDLE, name);
        }

        public static AssetBundleLoadAssetOperation LoadVoiceOperation(string name)
        {
            return LoadOperation<AudioClip>(VOICE_BUNDLE, name);
        }
    }
}
