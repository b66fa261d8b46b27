/*
 * Builds one looping DOTween sequence in Awake that moves, rotates or scales the transform by
 * moveDelta and back again. Each leg takes MOVE_DURATION, and an idle interval of the same length
 * follows. Pause stops the sequence and snaps localPosition back to where Awake found it, while
 * unpausing restarts the sequence from the beginning. The pause flag may be set before Awake, and
 * Awake applies it once the sequence exists.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 往復移動を行うコンポーネント
/// </summary>
public class PingPongMover : MonoBehaviour
{
    private const float MOVE_DURATION = 0.5f;

    [SerializeField]
    [CustomLabel("動作対象")]
    private TARGET target;

    [SerializeField]
    [CustomLabel("開始までの遅延時間(秒)")]
    private float delay;

    [SerializeField]
    [CustomLabel("移動差分")]
    private Vector3 moveDelta = Vector3.zero;

    [SerializeField]
    [CustomLabel("ループ回数: -1 で無限")]
    private int loopNum;

    private Sequence sequence;
    private bool isPausing;
    private Vector3 initialPosition;

    public enum TARGET
    {
        [InspectorName("座標移動")]
        POSITION,

        [InspectorName("回転")]
        ROTATE,

        [InspectorName("拡縮")]
        SCALE,
    }

    private void Awake()
    {
        initialPosition = transform.localPosition;

        sequence = DOTween.Sequence();
        switch (target)
        {
            case TARGET.POSITION:
                sequence
                    .Append(transform.DOLocalMove(moveDelta, MOVE_DURATION).SetRelative())
                    .Append(transform.DOLocalMove(-moveDelta, MOVE_DURATION).SetRelative());
                break;

            case TARGET.ROTATE:
                sequence
                    .Append(transform.DOLocalRotate(moveDelta, MOVE_DURATION).SetRelative())
                    .Append(transform.DOLocalRotate(-moveDelta, MOVE_DURATION).SetRelative());
                break;

            case TARGET.SCALE:
                sequence
                    .Append(transform.DOScale(moveDelta, MOVE_DURATION).SetRelative())
                    .Append(transform.DOScale(-moveDelta, MOVE_DURATION).SetRelative());
                break;

            default:
                break;
        }
        // One loop lasts 1.5 seconds: 0.5 out, 0.5 back and 0.5 idle, so a loopNum of 3 plays for
        // 4.5 seconds after the delay.
        sequence.AppendInterval(MOVE_DURATION).SetLoops(loopNum).SetDelay(delay);

        Pause(isPausing);
    }

    private void OnDestroy()
    {
        // IsActive is false once DOTween has already killed the sequence, which avoids killing it
        // twice.
        if (sequence.IsActive())
        {
            sequence.Kill();
        }
    }

    /// <summary>
    /// アニメーションを一時停止する
    /// </summary>
    /// <param name="is_on">一時停止するか</param>
    public void Pause(bool is_on)
    {
        isPausing = is_on;

        // 未初期化なら処理しない
        if (sequence == null)
        {
            return;
        }

        if (isPausing)
        {
            sequence.Pause();
            transform.localPosition = initialPosition;
        }
        else
        {
            // Restart(true) rewinds to the start and waits the configured delay again before
            // playing.
            sequence.Restart(true);
        }
    }
}
