/*
 * ScriptableObject asset wrapping one AudioClip, created from the Super Text Mesh menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Auto Clip Data", menuName = "Super Text Mesh/Audo Clip Data", order = 1)]
public class STMAutoClipData : ScriptableObject
{
    public AudioClip clip;
}
