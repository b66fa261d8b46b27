/*
 * One key of the toggle gimmick. It holds an on/off state, keeps its Animator rotation and light
 * flicker in step with that state, and sends activation back to its owning IGimmickSelectable by
 * index. The owner must call Initialize before anything else, because it caches the components and
 * the owner. ChangeState flips the state, plays the rotation in the matching direction, and
 * reports completion from the sound-effect callback. linkList names the other keys the owner flips
 * together with this one.
 */
using UnityEngine;
using Cymemex.Framework;
using Alriria;

namespace Alriria.Gimmick013
{
    public class KeyToggleController : MonoBehaviour, IActivatable
    {
        /// <summary>
        /// Position in the owner's key array, sent back through OnSubmit.
        /// </summary>
        int idx;

        [SerializeField]
        bool isOn;
        public bool IsOn => isOn;

        [SerializeField]
        KeyToggleController[] linkList;
        public KeyToggleController[] LinkList => linkList;

        GimmickLightFlickeringController lightFlickering;

        IGimmickSelectable iToggleController;

        Animator rotateAnim;

        Collider2D collier;

        UnityEngine.Experimental.Rendering.Universal.Light2D light2d;

        public void Initialize(int _idx, IGimmickSelectable i_toggle_controller)
        {
            idx = _idx;

            iToggleController = i_toggle_controller;

            lightFlickering = GetComponent<GimmickLightFlickeringController>();
            rotateAnim = GetComponent<Animator>();
            collier = GetComponent<Collider2D>();
            light2d = GetComponent<UnityEngine.Experimental.Rendering.Universal.Light2D>();

            // アニメーションの遷移前にあらかじめ光演出を止める/有効にする
            lightFlickering.SetEnable(isOn);

            // アニメーションで回転させる
            var anim_state = rotateAnim.GetCurrentAnimatorStateInfo(0);
            // The on state plays at speed -1 and the off state at 1. Each starts from the opposite
            // offset to the one ChangeState uses for the same state.
            rotateAnim.SetFloat("Speed", isOn ? -1: 1);
            rotateAnim.Play(anim_state.fullPathHash, 0, isOn ? 0.0f: anim_state.length);
        }

        public void ChangeState(System.Action complete_event)
        {
            // Flipped first so the light and the rotation below follow the new state.
            isOn = !isOn;

            // アニメーションの遷移前にあらかじめ光演出を止める/有効にする
            lightFlickering.SetEnable(isOn);

            // アニメーションで回転させる
            rotateAnim.SetFloat("Speed", isOn ? -1: 1);
            var anim_state = rotateAnim.GetCurrentAnimatorStateInfo(0);
            rotateAnim.Play(anim_state.fullPathHash, 0, isOn ? anim_state.length: 0.0f);

            // The caller is notified when the sound effect finishes, not when the animation does.
            // A null complete_event is allowed.
            Core.I.Sound.PlaySe("SE_072", false, 0, (track) =>
            {
                complete_event?.Invoke();
            });
        }

        /// <summary>
        /// Only the collider and the 2D light are switched off. The flicker controller and the
        /// animator are left as they are.
        /// </summary>
        public void Disable()
        {
            collier.enabled = false;
            light2d.enabled = false;
        }

        public void Activate(bool is_auto)
        {
            // is_auto is ignored; the owner decides what a submit on this index does.
            iToggleController.OnSubmit(idx);
        }

        public string GetName()
        {
            return this.gameObject.name;
        }

        public GameDefine.ACTIVATE_TYPE GetActivateType()
        {
            return GameDefine.ACTIVATE_TYPE.SEARCH;
        }

        public Vector2 GetPosition()
        {
            // Local position, whereas the snap target reports world position.
            return this.transform.localPosition;
        }

        public void Focus(bool is_focus)
        { }

        public void PlayAnimation(string animation_state_name)
        { }
    }
}
