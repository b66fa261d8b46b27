using UnityEngine;

//It's alright to name this class STMAutoClipData but we didn't originally thought about a case where we might want to add more than one.
[CreateAssetMenu(fileName = "New Audio Clip Data", menuName = "Super Text Mesh/Audio Clip Data", order = 1)]
public class STMAudioClipData : ScriptableObject
{
    public AudioClip[] clips;
    public bool showFoldout = true;
}
