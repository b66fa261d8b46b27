/*
 * Cycles the color of the Graphic on the same GameObject through a Gradient, looping endlessly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Image色を一定間隔で変化させ続けるコンポーネント
/// </summary>
public class ImageColorGradient : MonoBehaviour
{
    [SerializeField]
    [CustomLabel("グラーデション")]
    private Gradient gradient;

    [SerializeField]
    [CustomLabel("グラデーション速度")]
    private float gradientSpeed = 0.1f;

    private Graphic target;
    private float gradientCount;

    private void Awake()
    {
        // 自分へのコンポーネント
        target = GetComponent<Graphic>();

        gradientCount = 0f;
    }

    private void Update()
    {
        if (target == null)
        {
            return;
        }

        // The position advances gradientSpeed per second and wraps at 1; at the default of 0.1,
        // one full cycle takes 10 seconds.
        gradientCount = (gradientCount + (gradientSpeed * Time.deltaTime)) % 1f;
        target.color = gradient.Evaluate(gradientCount);
    }
}
