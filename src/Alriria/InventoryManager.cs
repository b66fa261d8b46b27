/*
 * Shows the inventory canvas either as a menu that leads into item boxes, or by opening one box
 * directly, and routes directional, submit and cancel input to whichever box is open. Each
 * serialized MenuTarget pairs a box type with its list controller. Opening a box looks up that
 * pair, rewires the input controller's events to that controller, and enables input only once the
 * box's open callback fires. Closing a box either reopens the menu or reports back through
 * closeCallback; only CloseMenu hides the canvas.
 */
using System.Collections.Generic;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// インベントリを管理するクラスです.
    /// </summary>
    public class InventoryManager : MonoBehaviour
    {
        [SerializeField] private List<MenuTarget> listCtrlList = null;
        [SerializeField] private InventoryMenuController menuCtrl = null;
        private Canvas uiCanvas = null;
        private GameDefine.INVENTORY_BOX_TYPE currentBox;
        private DetailViewController detailViewCtrl = null;
        private InventoryInputController inputCtrl = null;
        private System.Action closeCallback = null;
        private System.Action<bool> interceptCallback = null;
        /// <summary>
        /// Set each time a box opens; when true, closing the box never returns to the menu and goes
        /// straight to closeCallback.
        /// </summary>
        private bool isDirectOpenBoxMode = false;

        void Awake()
        {
            detailViewCtrl = GetComponentInChildren<DetailViewController>();
            inputCtrl = GetComponent<InventoryInputController>();
            uiCanvas = GetComponent<Canvas>();
            uiCanvas.enabled = false;
        }

        // ----
        public void Initialize()
        {
            Debug.Log( "InventoryManager::Initialize" );
            foreach( var ctrl in listCtrlList)
            {
                ctrl.Initialize(detailViewCtrl);
            }
            detailViewCtrl.Initialize();
            // The menu calls OpenBox when a box is chosen and CloseMenu when it closes; input
            // stays off until a box is open.
            menuCtrl.SetCallback(OpenBox,CloseMenu);
            inputCtrl.enabled = false;
        }
        public void OpenMenu(Vector2 show_position, System.Action<bool> intercept_callback, System.Action close_callback)
        {
            Debug.Log( "InventoryManager::Menu Open()");
            uiCanvas.enabled = true;
            // Both callbacks are kept until the next OpenMenu. OpenBoxByDirect replaces only
            // closeCallback, so a direct open still uses the intercept callback from the last
            // OpenMenu, or none if no menu was ever opened.
            interceptCallback = intercept_callback;
            closeCallback = close_callback;
            menuCtrl.Open(show_position,true);
        }
        private void CloseMenu()
        {
            Debug.Log( "InventoryManager::Menu Close()");
            // キャンバスを隠して、閉じたことを通知する
            uiCanvas.enabled = false;
            closeCallback?.Invoke();
        }
        public void OpenBoxByDirect(GameDefine.INVENTORY_BOX_TYPE open_box_type, System.Action close_callback)
        {
            uiCanvas.enabled = true;
            closeCallback = close_callback;
            ProcOpenBox( open_box_type, true );
        }
        private void OpenBox(GameDefine.INVENTORY_BOX_TYPE open_box_type)
        {
            ProcOpenBox( open_box_type, false );
        }
        private void ProcOpenBox(GameDefine.INVENTORY_BOX_TYPE open_box_type, bool is_direct)
        {
            Debug.Log( string.Format("InventoryManager::OpenBox( {0} ): isDirect = {1}",open_box_type, is_direct) );
            // SE 再生
            Core.I.Sound.PlaySe("SE_006");
            // インベントリシーンのフッター/背景をブラーに変更
            interceptCallback?.Invoke(true);

            // 直で開く場合は逃げ道制御保持
            isDirectOpenBoxMode = is_direct;

            // 開く系データ代入
            currentBox = open_box_type;
            // Every box type that can be opened needs a MenuTarget entry; otherwise Find returns
            // null and reading controller throws.
            var ctrl = listCtrlList.Find(x=>x.type == currentBox).controller;

            // コールバック継続保持/入力コールバック仕込み
            inputCtrl.enabled = false;
            // Input is off while the handlers are swapped to the new box's controller, and it
            // comes back on only in the open-complete callback, so no input reaches the box while
            // it is opening.
            inputCtrl.UpSelectedEvent = ctrl.OnCursorUp;
            inputCtrl.DownSelectedEvent = ctrl.OnCursorDown;
            inputCtrl.LeftSelectedEvent = ctrl.OnCursorLeft;
            inputCtrl.RightSelectedEvent = ctrl.OnCursorRight;
            inputCtrl.SubmitEvent = ctrl.OnSubmit;
            inputCtrl.CancelEvent = ctrl.OnCancel;

            ctrl.UpdateContents();
            ctrl.Open( ()=>{
                inputCtrl.enabled = true;
            }, CloseBox );
        }
        private void CloseBox(bool is_re_open_menu)
        {
            Debug.Log( "InventoryManager::CloseBox()");
            // SE 再生
            Core.I.Sound.PlaySe("SE_006");
            // 背景のブラーを解除
            interceptCallback?.Invoke(false);

            inputCtrl.enabled = false;

            // 開いてた箱を捨てて、その後からはインベントリウィンドウを操作してもらう
            var ctrl = listCtrlList.Find(x=>x.type == currentBox).controller;
            ctrl.Close( ()=>{
                // This runs after the box's close completes. A close that asks to reopen the menu
                // does so only when the box was opened from the menu; otherwise closeCallback
                // runs. For example, a box opened through OpenBoxByDirect and closed with
                // is_re_open_menu true still calls closeCallback.
                if( is_re_open_menu && !isDirectOpenBoxMode)
                {
                    menuCtrl.ReOpen();
                }
                else
                {
                    closeCallback?.Invoke();
                }
            });
        }
        // ----
        [System.Serializable]
        class MenuTarget
        {
            /// <summary>
            /// The box type is also passed to its controller as an int when Initialize runs.
            /// </summary>
            public GameDefine.INVENTORY_BOX_TYPE type;
            public ItemListController controller;

            public void Initialize(IViewer viewer)
            {
                controller.Initialize(viewer, (int)type);
            }
        }
    }
}
