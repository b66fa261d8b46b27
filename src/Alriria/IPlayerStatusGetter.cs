/*
 * Queries on the operated search character: whether it is operatable, hiding or running away.
 */
namespace Alriria
{
    /// <summary>
    /// 操作中の探索キャラの状態取得
    /// </summary>
    public interface IPlayerStatusGetter
    {
        bool CheckOperatable();
        bool CheckNowHiding();
        bool CheckNowRunAway();
    }
}
