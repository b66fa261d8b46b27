/*
 * Turns the running Unity platform into a platform name string for asset bundles. GetPlatformName
 * passes Application.platform to a switch that maps five player platforms to fixed names.
 */
using UnityEngine;

namespace AssetBundles.Manager
{
    public class Utility
    {
        /// <summary>
        /// プラットフォーム名を取得
        /// </summary>
        public static string GetPlatformName()
        {
            return GetPlatformForAssetBundles(Application.platform);
        }

        private static string GetPlatformForAssetBundles(RuntimePlatform platform)
        {
            switch (platform)
            {
                case RuntimePlatform.Android:
                    return "Android";
                case RuntimePlatform.IPhonePlayer:
                    return "iOS";
                case RuntimePlatform.WebGLPlayer:
                    return "WebGL";
                case RuntimePlatform.WindowsPlayer:
                    return "Windows";
                case RuntimePlatform.OSXPlayer:
                    return "OSX";
                // Every other platform returns null, including editor platforms such as
                // WindowsEditor, which differ from WindowsPlayer.
                default:
                    return null;
            }
        }
    }
}
