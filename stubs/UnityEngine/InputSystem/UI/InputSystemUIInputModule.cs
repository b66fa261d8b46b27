// Stand-in for Unity's Input System UI support (namespace UnityEngine.InputSystem.UI). The game only
// imports the namespace (Alriria/ConfigContentInputController.cs, ConfigMenuInputController.cs,
// SaveSlotScrollController.cs) and calls nothing in it; this component gives the namespace its one
// type, the module that feeds input to the UI.
namespace UnityEngine.InputSystem.UI
{
    public class InputSystemUIInputModule : MonoBehaviour
    {
    }
}
