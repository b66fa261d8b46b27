// Stand-in for Unity's assertions: the game's files import their namespace and call nothing from it.
// A namespace of another assembly is seen only through a type in it: the one here is internal,
// nothing that the game could call.
namespace UnityEngine.Assertions
{
    class Namespace { }
}
