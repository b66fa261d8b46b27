/*
 * ScriptableObject asset that pairs a Font with two optional overrides, each guarded by its own
 * flag. The first is a quality level from 1 to 512 that defaults to 64, and the second is a
 * texture filter mode that defaults to bilinear.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Font Data", menuName = "Super Text Mesh/Font Data", order = 1)]
public class STMFontData : ScriptableObject
{
    public Font font;

    [Range(1, 512)]
    [Tooltip("Only affects dynamic fonts.")]
    public int quality = 64;
    [Tooltip("if new quality level should be used, or to use mesh default. Automatically disabled for non-dynamic fonts.")]
    public bool overrideQuality;

    public FilterMode filterMode = FilterMode.Bilinear;

    [Tooltip("Whether or not the filter mode should be overridden for this font. Be wary that having the same font use different filter modes in a scene might render strange.")]
    public bool overrideFilterMode;

    public STMFontData(Font font)
    {
        this.font = font;
    }
}
