/*
 * Attribute carrying a label string for the inspector; Label is fixed at construction.
 */
using UnityEngine;

/// <summary>
/// インスペクターに表示するラベル
/// </summary>
public class CustomLabelAttribute : PropertyAttribute
{
    public readonly string Label;

    public CustomLabelAttribute(string label)
    {
        Label = label;
    }
}
