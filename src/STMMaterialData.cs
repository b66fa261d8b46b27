/*
 * ScriptableObject asset wrapping one Material reference for Super Text Mesh.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Material Data", menuName = "Super Text Mesh/Material Data", order = 1)]
public class STMMaterialData : ScriptableObject
{
    public Material material;
}
