/*
 * Ending panel requests: play an ending by id, or close the panel.
 */
namespace Alriria
{
    /// <summary>
    /// エンディングパネルからシーン管理への窓口
    /// </summary>
    public interface IEndingPanel
    {
        void PlaybackEnding(int id);
        void CloseEndingPanel();
    }
}
