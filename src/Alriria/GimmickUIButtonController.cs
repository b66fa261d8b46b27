/*
 * Lets a UI object be used as an IActivatable. Open and Close turn the GameObject on or off, and
 * Activate only runs the callback stored by SetOnClickCallback, ignoring is_auto.
 */
using UnityEngine;

namespace Alriria
{
    public class GimmickUIButtonController : MonoBehaviour, IActivatable
    {
        private System.Action onClick;

        public void SetOnClickCallback(System.Action on_click_event)
        {
            onClick = on_click_event;
        }

        public void Open()
        {
            gameObject.SetActive(true);
        }

        public void Close()
        {
            gameObject.SetActive(false);
        }

        public void Activate(bool is_auto)
        {
            onClick?.Invoke();
        }

        public string GetName()
        {
            return gameObject.name;
        }

        public GameDefine.ACTIVATE_TYPE GetActivateType()
        {
            // Returns SEARCH every time. InteractionColliderController only activates TOUCH
            // targets directly, so it passes this object to its notify callback instead.
            return GameDefine.ACTIVATE_TYPE.SEARCH;
        }

        public Vector2 GetPosition()
        {
            return transform.localPosition;
        }

        public void Focus(bool is_focus)
        {
        }

        public void PlayAnimation(string animation_state_name)
        {
        }
    }
}
