// Stand-in for Unity's Input System UI support: the game's files import its namespace and call
// nothing from it.
// A namespace of another assembly is seen only through a type in it: the one here is internal,
// nothing that the game could call.
namespace UnityEngine.InputSystem.UI
{
    class Namespace { }
}
