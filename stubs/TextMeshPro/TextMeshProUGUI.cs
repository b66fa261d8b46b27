// Stand-in for TextMesh Pro (namespace TMPro): the game's files import its namespace and call
// nothing from it.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour { }
}
