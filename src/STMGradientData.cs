/*
 * ScriptableObject asset describing a text gradient: the Gradient itself, its scroll speed, a
 * horizontal or vertical direction, the spread and a smoothing flag.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Gradient Data", menuName = "Super Text Mesh/Gradient Data", order = 1)]
public class STMGradientData : ScriptableObject
{
    public Gradient gradient;
    public float scrollSpeed = 0;
    public enum GradientDirection
    {
        Horizontal,
        Vertical
    }
    public GradientDirection direction;
    public float gradientSpread = 0.1f;
    public bool smoothGradient = true;
}
