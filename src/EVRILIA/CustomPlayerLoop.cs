namespace EVRILIA
{
    /// <summary>
    /// プレイヤーループへの割り込み通知
    /// </summary>
    public static class CustomPlayerLoop
    {
        /// <summary>
        /// カメラのカリング直前に呼ばれる
        /// </summary>
        public static event System.Action preCulling;

        /// <summary>
        /// カメラのカリング直前の通知（PrecullingNotificate から呼ばれる）
        /// </summary>
        public static void OnPreCulling()
        {
            preCulling?.Invoke();
        }
    }
}
