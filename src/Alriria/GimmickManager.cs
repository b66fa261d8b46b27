/*
 * Runs one gimmick at a time on a dedicated camera tagged Gimmick, and keeps up to three
 * instantiated gimmick controllers alive for reuse. OpenGimmick picks or instantiates a controller
 * and initialises it; SetExtraModeParameter and StartGimmick then configure and start it;
 * CloseGimmick stops vibration, finishes and deactivates it, and switches the camera off. In
 * between, most calls are forwarded to activeGimmick, which is the shared state that the Is*
 * properties and the footer choice read. Position shakes use DOTween, and the tween is tracked so
 * it can be stopped and the shaken transform put back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;
using Cymemex.Utils;

namespace Alriria
{
    /// <summary>
    /// ギミックを管理するクラスです.
    /// </summary>
    public class GimmickManager : MonoBehaviour, IPosable, IGimmick
    {
        /// <summary>
        /// Maximum number of gimmick controllers kept instantiated at once; once the pool grows
        /// past it, the oldest one is destroyed.
        /// </summary>
        private const int GIMMICK_POOL_MAX_NUM = 3;
        private Camera gimmickCamera = null;
        private Cymemex.PostProcess.CameraShakeEffect cameraShakeEffCtrl = null;
        /// <summary>
        /// The pool is ordered by creation. A reused gimmick keeps its place, so eviction removes
        /// the oldest-created gimmick, not the least recently used one.
        /// </summary>
        private Queue<BaseGimmickController> gimmickList = null;
        private BaseGimmickController activeGimmick = null;
        private IMessageBoxAdaptor messageBoxAdaptor = null;
        private IGimmickEventSender gimmickEventSender = null;
        private GameDefine.EXTRA_MODE extraMode;
        private GameDefine.EXTRA_STILL_TYPE extraStillType;
        private Tweener vibrateTween = null;
        private Vector3 vibrateBasePosition = Vector3.zero;
        public bool IsPlaying { get; private set; }
        /// <summary>
        /// With no active gimmick, items count as usable, while light and cancel both report false.
        /// </summary>
        public bool IsItemUsable => activeGimmick == null || activeGimmick.IsItemUsable;
        public bool IsLightEnable => activeGimmick != null && activeGimmick.IsLightEnable;
        public bool IsCancelable => activeGimmick != null && activeGimmick.IsCancelable;

        void Awake()
        {
            gimmickList = new Queue<BaseGimmickController>();
            activeGimmick = null;
            // First throws if no camera carries the Gimmick tag. Camera.allCameras lists only
            // enabled cameras, so that camera must be enabled when Awake runs.
            gimmickCamera = Camera.allCameras.First(x => x.CompareTag("Gimmick"));
            cameraShakeEffCtrl = gimmickCamera.GetComponent<Cymemex.PostProcess.CameraShakeEffect>();
        }

        // ----
        public void Initialize(IMessageBoxAdaptor message_box_adaptor,IGimmickEventSender gimmick_event_sender)
        {
            messageBoxAdaptor = message_box_adaptor;
            gimmickEventSender = gimmick_event_sender;
            extraMode = GameDefine.EXTRA_MODE.NONE;
            activeGimmick = null;
            IsPlaying = false;
            cameraShakeEffCtrl.Initialize();
            // The gimmick camera stays off until OpenGimmick turns it on.
            gimmickCamera.enabled = false;
            Debug.Log( "GimmickManager::Initialize" );
        }
        public void ChangeExtraMode(GameDefine.EXTRA_MODE extra_mode)
        {
            extraMode = extra_mode;
        }
        public void Pause()
        {
            if( activeGimmick != null)
            {
                activeGimmick.Pause();
                // The footer is hidden only when a gimmick is active; Resume rebuilds it through
                // ShowFooter from the gimmick's current flags.
                Core.I.HideFooter();
            }
        }
        public void Resume()
        {
            if( activeGimmick != null)
            {
                activeGimmick.Resume();
                ShowFooter();
            }
        }
        public void OpenGimmick(int gimmick_id, int gimmick_parameter, System.Action complete_callback)
        {
            gimmickCamera.enabled = true;
            // ギミック生成
            activeGimmick = gimmickList.FirstOrDefault(x => x.GimmickId == gimmick_id);
            if( null == activeGimmick)
            {
                var go = Instantiate(   Core.I.App.gameDataModel.GetGimmick(gimmick_id),
                                        transform );
                activeGimmick = go.GetComponent<BaseGimmickController>();
                activeGimmick.SetInterface(messageBoxAdaptor,gimmickEventSender);
                activeGimmick.GimmickId = gimmick_id;
                gimmickList.Enqueue(activeGimmick);
                // Example: with gimmicks 1, 2 and 3 pooled, opening gimmick 4 enqueues it and
                // gives four entries, so gimmick 1 at the head is dequeued and its GameObject
                // destroyed. The new gimmick sits at the tail and is never the one removed.
                if( gimmickList.Count > GIMMICK_POOL_MAX_NUM)
                {
                    var head_ctrl = gimmickList.Dequeue();
                    Debug.LogFormat("ギミック保持可能数を超えました. 「{0}」を破棄します.",head_ctrl.gameObject.name);
                    Destroy(head_ctrl.gameObject);
                }
            }
            // 初期化
            activeGimmick.SetActive(true);
            activeGimmick.Initialize(gimmick_parameter);
            // Reused or new, the gimmick is reactivated, initialised with the parameter and given
            // the current extra mode each time; the shake effect below is then set to level 1 if
            // the gimmick allows camera shake and 0 otherwise.
            activeGimmick.ChangeExtraMode(extraMode);

            // フラグ初期化
            IsPlaying = true;

            // エフェクト
            cameraShakeEffCtrl.ChangeEffect( activeGimmick.IsShakeCameraEnable ? 1 : 0, 0.0f, null );

            // 完了コール
            if( null != complete_callback)
            {
                // The callback runs synchronously, after the gimmick is set up and IsPlaying is
                // true.
                complete_callback();
            }
        }
        public void SetExtraModeParameter(GameDefine.EXTRA_STILL_TYPE type, int switch_num_max)
        {
            extraStillType = type;
            // The still type is also stored here because ShowFooter reads it in still-view mode.
            activeGimmick.SetExtraModeParameter(type, switch_num_max);
        }
        public void StartGimmick(IWorldTimeLimit world_timelimit_interface)
        {
            // The world time limit interface is handed to the gimmick, then the footer is built
            // from its item and cancel flags.
            activeGimmick.Play(world_timelimit_interface);
            ShowFooter();
        }
        public void CloseGimmick(System.Action complete_callback)
        {
            // Vibration stops first, so a shaken gimmick returns to its base position before it is
            // finished and deactivated.
            StopVibration();
            if( activeGimmick != null)
            {
                activeGimmick.Finish();
                activeGimmick.SetActive(false);
            }
            activeGimmick = null;
            IsPlaying = false;
            gimmickCamera.enabled = false;
            Core.I.HideFooter();
            // 完了コール
            if( null != complete_callback)
            {
                complete_callback();
            }
        }
        public bool DoCancel()
        {
            if( activeGimmick == null)
            {
                return false;
            }
            // Returns false when no gimmick is active; otherwise the gimmick decides.
            return activeGimmick.DoCancel();
        }
        public string GetCancelScenario()
        {
            return activeGimmick.CancelScenario;
        }

        public void PlayStillAction(GameDefine.ACTOR target, string animation_name)
        {
            activeGimmick.PlayStillAction(target, animation_name);
        }
        public void ChangeStill(string target, string animation_name)
        {
            activeGimmick.ChangeStill(target, animation_name);
        }
        public void ChangeTimeLimitState(GameDefine.TIMELIMIT_STATE timelimit_state, float new_time)
        {
            activeGimmick.ChangeTimeLimitState(timelimit_state, new_time);
        }
        public void UpdateAllSearchPoint()
        {
            activeGimmick?.UpdateAllSearchPoint();
        }
        public void UpdateTargetSearchPoint(string target_name)
        {
            activeGimmick?.UpdateTargetSearchPoint(target_name);
        }
        public void PlayVibration(float duration)
        {
            if(activeGimmick == null)
            {
                return;
            }

            // 既に動いているかもしれないので止めておく
            StopVibration();
            // The position before shaking is stored so that StopVibration can restore it.
            vibrateBasePosition = activeGimmick.transform.localPosition;
            // A negative duration loops one-second shakes indefinitely until StopVibration; any
            // other value gives a single shake lasting that many seconds. Both shake x and y by up
            // to 0.1, with vibrato 10 and randomness 90.
            if(duration < 0)
            {
                vibrateTween = activeGimmick.transform.DOShakePosition(1.0f, new Vector3(0.1f, 0.1f, 0.0f), 10, 90.0f)
                        .SetLoops(-1);
            }
            else
            {
                vibrateTween = activeGimmick.transform.DOShakePosition(duration,new Vector3(0.1f,0.1f,0.0f),10,90.0f);
            }
        }
        public void StopVibration()
        {
            if (vibrateTween != null)
            {
                // The tween's target is read before Kill(false), which ends the tween without
                // jumping to its end state. That transform is then put back at the stored base
                // position.
                var shaken = vibrateTween.target as Transform;
                vibrateTween.Kill(false);
                if (shaken != null)
                {
                    shaken.localPosition = vibrateBasePosition;
                }
                vibrateTween = null;
                // The manager's own local position is also reset to the origin whenever a tween
                // was running.
                transform.localPosition = Vector3.zero;
            }
        }
        public void ShowFooter()
        {
            // Outside still-view mode, the footer reflects the active gimmick, and item-unusable
            // takes priority over not-cancelable: a gimmick that allows items but not cancelling
            // gets SEARCH_STILL_CANNOT_CANCEL. In still-view mode, the footer changes only when
            // the stored still type is GIMMICK; otherwise it is left as it is.
            if( extraMode != GameDefine.EXTRA_MODE.STILL_VIEW)
            {
                AppDefine.FOOTER_TYPE footer_type = AppDefine.FOOTER_TYPE.SEARCH_STILL_CANCELABLE;
                if( !activeGimmick.IsItemUsable)
                {
                    footer_type = AppDefine.FOOTER_TYPE.SEARCH_STILL_CANNOT_ITEM_AND_CANCEL;
                }
                else if( !activeGimmick.IsCancelable)
                {
                    footer_type = AppDefine.FOOTER_TYPE.SEARCH_STILL_CANNOT_CANCEL;
                }
                Core.I.ChangeFooter(footer_type);
            }
            else
            {
                if( extraStillType == GameDefine.EXTRA_STILL_TYPE.GIMMICK)
                {
                    Core.I.ChangeFooter(AppDefine.FOOTER_TYPE.STILL_GIMMICK_VIEW);
                }
            }
        }
        public void NotifyReachScreenEdge(Vector2 dir)
        {
            // These notifications are dropped when no gimmick is active.
            activeGimmick?.NotifyReachScreenEdge(dir);
        }
        public void NotifyPushL()
        {
            activeGimmick?.NotifyPushL();
        }
        public void NotifyPushR()
        {
            activeGimmick?.NotifyPushR();
        }
    }
}
