namespace Alriria
{
    /// <summary>
    /// 共通の便利関数（AdvManager が using static で取り込む）
    /// </summary>
    public static class Helper
    {
    }
}
