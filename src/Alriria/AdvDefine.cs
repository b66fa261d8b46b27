namespace Alriria
{
    /// <summary>
    /// ADV（シナリオ）の定義（AdvManager が using static で取り込む）
    /// </summary>
    public static class AdvDefine
    {
    }
}
