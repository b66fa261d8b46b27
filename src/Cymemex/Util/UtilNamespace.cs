namespace Cymemex.Util
{
    /// <summary>
    /// 汎用処理の名前空間（ExtraBGMControllerが取り込む。今は中身を使う箇所がない）
    /// </summary>
    public static class UtilNamespace
    {
    }
}
