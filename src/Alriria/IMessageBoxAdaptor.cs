/*
 * Lets a gimmick set which message box type is shown.
 */
namespace Alriria
{
    /// <summary>
    /// ギミックからメッセージボックスへの設定
    /// </summary>
    public interface IMessageBoxAdaptor
    {
        void SetMessageBoxType(GameDefine.MESSAGE_BOX_TYPE type);
    }
}
