namespace Cymemex.Utility
{
    /// <summary>
    /// 汎用処理の名前空間（エクストラ画面のスクリプトが取り込む。今は中身を使う箇所がない）
    /// </summary>
    public static class UtilityNamespace
    {
    }
}
