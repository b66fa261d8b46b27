/*
 * Once per frame, writes the serialized alpha into the "_Alpha" material property of every
 * SpriteRenderer under this object, including inactive children.
 */
using UnityEngine;

/// <summary>
/// スプライトのアルファ値操作用クラス
/// </summary>
public class AlphaMaskSprite : MonoBehaviour
{
    // アルファ値
    [SerializeField]
    private float alpha = 1;

    // スプライト
    private SpriteRenderer[] spriteRenderers;

    /// <summary>初期化</summary>
    private void Awake()
    {
        // SpriteRenderer取得
        spriteRenderers = GetComponentsInChildren<SpriteRenderer>(true);
    }

    private void Update()
    {
        // 子要素を含めてスプライトすべてのアルファ値指定
        foreach (var i in spriteRenderers)
        {
            // Reading .material gives each renderer its own material instance, so other sprites
            // sharing the material are left unchanged.
            i.material.SetFloat("_Alpha", alpha);
        }
    }
}
