// Stand-in for Master Audio (DarkTonic): the game's files import its namespace and call nothing
// from it.
namespace DarkTonic.MasterAudio
{
    public class MasterAudio : UnityEngine.MonoBehaviour { }
}
