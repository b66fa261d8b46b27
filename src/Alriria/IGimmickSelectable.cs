/*
 * Notices from selectable gimmick parts, each naming the part by its index.
 */
namespace Alriria
{
    /// <summary>
    /// 選択できるギミック部品からの通知（idx は部品の番号）
    /// </summary>
    public interface IGimmickSelectable
    {
        void OnFocus(int idx);
        void OnFocusOut(int idx);
        void OnSubmit(int idx);
    }
}
