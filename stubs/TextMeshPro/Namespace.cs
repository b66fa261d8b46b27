// Stand-in for TextMesh Pro: the game's files import its namespace and call nothing from it.
// A namespace of another assembly is seen only through a type in it: the one here is internal,
// nothing that the game could call.
namespace TMPro
{
    class Namespace { }
}
