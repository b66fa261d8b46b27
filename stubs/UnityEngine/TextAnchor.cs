// Stand-in for the engine's TextAnchor, which the game sets only on Super Text Mesh's anchor.
namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter }
}
