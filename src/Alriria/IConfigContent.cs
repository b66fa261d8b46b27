/*
 * Declares the one callback through which config content notifies its receiver.
 */
namespace Alriria
{
    /// <summary>
    /// コンフィグコンテンツからの通知を受けるもの
    /// </summary>
    public interface IConfigContent
    {
        void EnableConfigMenu();
    }
}
