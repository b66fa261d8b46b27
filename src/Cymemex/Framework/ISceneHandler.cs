/*
 * Contract to change to a scene by name, and to return with a bool result.
 */
namespace Cymemex.Framework
{
    /// <summary>
    /// シーン遷移の窓口
    /// </summary>
    public interface ISceneHandler
    {
        void ChangeScene(string name);
        bool ReturnScene();
    }
}
