/*
 * Input notices for the safe gimmick: left and right stick, both shoulders, and cancel.
 */
namespace Alriria
{
    /// <summary>
    /// 金庫ギミックの入力通知
    /// </summary>
    public interface IGimmickSafeInput
    {
        void OnStickLeft();
        void OnStickRight();
        void OnRShoulder();
        void OnLShoulder();
        void OnCancel();
    }
}
