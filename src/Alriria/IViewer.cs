/*
 * Item detail view: open and close with completion callbacks, and show an item by id.
 */
using System;

namespace Alriria
{
    /// <summary>
    /// インベントリのアイテム詳細表示
    /// </summary>
    public interface IViewer
    {
        void Open(Action complete_callback);
        void Close(Action complete_callback);
        void UpdateView(int item_id);
    }
}
