/*
 * Wraps a child CursorController behind one facade, forwarding setup, callbacks, mode switches and
 * pause calls to it, while owning the show and hide state of the Canvas on the same object. The
 * canvas starts hidden, and only SetEnableCursor, SetOperatable and ChangeVisibility change it.
 */
using UnityEngine;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// カーソルを管理するクラスです.
    /// </summary>
    public class CursorManager : MonoBehaviour, IPosable
    {
        private CursorController cursorCtrl = null;
        private Canvas uiCanvas = null;

        void Awake()
        {
            cursorCtrl = GetComponentInChildren<CursorController>(true);
            uiCanvas = GetComponent<Canvas>();
            // The cursor stays hidden until a caller enables it or makes it operable; GetComponent
            // expects a Canvas on this same object.
            uiCanvas.enabled = false;
        }

        // ----
        public void Initialize()
        {
            cursorCtrl.Initialize();
        }
        public void SetCallback(ICancelable cancelable, IGimmick i_gimmick, System.Action notify_request_open_menu)
        {
            cursorCtrl.SetCallback(cancelable, i_gimmick);
            cursorCtrl.NotifyRequestOpenMenu = notify_request_open_menu;
        }
        public void SetEnableCursor(bool is_on)
        {
            cursorCtrl.SetEnable(is_on);
            ChangeVisibility(is_on);
        }
        public void ActiveNormalCursor()
        {
            cursorCtrl.ActiveNormalCursor();
        }
        public void ActiveLightCursor()
        {
            cursorCtrl.ActiveLightCursor();
        }
        public void SetActiveItemIcon(bool is_on)
        {
            // When is_on is false, the icon is switched off with a null sprite and the game data
            // model is never read; when true, an item id is read from the script value under the
            // key below and its image is looked up.
            Sprite spt = null;
            if (is_on)
            {
                var model = Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel;
                int item_id = model.GetScriptValue("使用アイテム");
                spt = model.GetItemImage(item_id);
            }
            cursorCtrl.SetActiveItemIcon(is_on, spt);
        }
        public void ResetClickableTargets()
        {
            cursorCtrl.ResetClickableTargets();
        }
        public void SetOperatable(bool is_on)
        {
            cursorCtrl.SetOperatable(is_on);
            // Both enabling and operability drive visibility, so setting either one to false hides
            // the whole canvas even if the other is still on.
            ChangeVisibility(is_on);
        }
        public void MoveToTarget(Vector2 target_pos)
        {
            cursorCtrl.MoveToTarget(target_pos);
        }
        public void ChangeVisibility(bool is_on)
        {
            uiCanvas.enabled = is_on;
        }
        public void Pause()
        {
            cursorCtrl.Pause();
        }
        public void Resume()
        {
            cursorCtrl.Resume();
        }
    }
}
