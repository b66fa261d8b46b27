/*
 * Each helper reads the current position or scale, replaces one or two of its components and
 * writes the whole Vector3 back. Transform returns these vectors by value, so a single component
 * cannot be assigned in place.
 */
using UnityEngine;

/// <summary>
/// Transformの座標・スケールを一軸だけ変更する拡張
/// </summary>
public static class TransformExtensions
{
    /// <summary>
    /// The local z is kept; only x and y are replaced.
    /// </summary>
    public static void SetLocalPosition(this Transform transform, float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }

    public static void SetLocalPositionX(this Transform transform, float x)
    {
        var pos = transform.localPosition;
        transform.localPosition = new Vector3(x, pos.y, pos.z);
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        var pos = transform.localPosition;
        transform.localPosition = new Vector3(pos.x, y, pos.z);
    }

    /// <summary>
    /// Unlike the other helpers, this one works in world space, so the parent's transform decides
    /// which local values actually change.
    /// </summary>
    public static void SetPositionY(this Transform transform, float y)
    {
        var pos = transform.position;
        transform.position = new Vector3(pos.x, y, pos.z);
    }

    public static void SetLocalScaleX(this Transform transform, float x)
    {
        var scale = transform.localScale;
        transform.localScale = new Vector3(x, scale.y, scale.z);
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        var scale = transform.localScale;
        transform.localScale = new Vector3(scale.x, y, scale.z);
    }
}
