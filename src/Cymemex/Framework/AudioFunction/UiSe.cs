namespace Cymemex.Framework.AudioFunction
{
    /// <summary>
    /// UI操作の効果音名
    /// </summary>
    public static class UiSe
    {
        /// <summary>カーソル移動</summary>
        public const string CURSOR = "SE_004";
        /// <summary>決定</summary>
        public const string SUBMIT = "SE_002";
    }
}
