namespace Alriria
{
    /// <summary>
    /// 肯定か否定かを選択するダイアログ
    /// </summary>
    public interface IConfilmOrCancelDialog
    {
        /// <summary>肯定側ボタンのアクション</summary>
        void OnConfilm();
        /// <summary>否定側ボタンのアクション</summary>
        void OnCancel();
    }
}
