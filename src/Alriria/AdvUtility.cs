namespace Alriria
{
    /// <summary>
    /// ADV（シナリオ）の便利関数（AdvManager が using static で取り込む）
    /// </summary>
    public static class AdvUtility
    {
    }
}
