/*
 * Maps a focused element index linearly onto the vertical scroll position; call SetElementCount
 * first, since it sets the divisor.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 要素単位でスクロール位置を合わせるスクロールビュー
/// </summary>
public class SnapScrollRect : ScrollRect
{
    private int elementCount;

    /// <summary>
    /// 要素数を設定
    /// </summary>
    public void SetElementCount(int element_count)
    {
        elementCount = element_count;
    }

    /// <summary>
    /// フォーカスした要素が見える位置へスクロール（先頭が上端、末尾が下端）
    /// </summary>
    public void SetFocusIdx(int focus_idx)
    {
        // For example, with 5 elements, index 2 gives 1 - 2/4 = 0.5.
        verticalNormalizedPosition = elementCount < 2 ? 1f : 1f - Mathf.Clamp01((float)focus_idx / (elementCount - 1));
    }
}
