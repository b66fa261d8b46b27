namespace Cymemex.Switch
{
    /// <summary>
    /// セーブデータの持ち主のアカウント
    /// On PC there is one local player; Core never assigns one, so SaveData takes null.
    /// </summary>
    public class Account
    {
    }
}
