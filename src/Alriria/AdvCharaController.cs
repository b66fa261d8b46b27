/*
 * Controls one character on the ADV stage. It fades the character in and out and tints it by
 * giving every child SpriteRenderer one colour. Pose, face and lip movement go through the child
 * AdvCharaAnimatorController, and move, shake and scale run as DOTween tweens. Awake caches the
 * animator controller, its sprites and its SortingGroup, and Initialize must run before other
 * calls to kill tweens, clear flags and leave the sprites transparent. Show, Hide, Focus and
 * ChangeColor share currentColor, isVisibled, isShowing and the SortingGroup order, which doubles
 * as the focus state. SetLipMotion stores a voice track that Update then polls every frame.
 */
using UnityEngine;
using DG.Tweening;
using Cymemex.Framework;
using Cymemex.Utils;
using NaughtyAttributes;

namespace Alriria {
    /// <summary>
    /// ADV中のキャラクターの制御クラス
    /// </summary>
    public class AdvCharaController : MonoBehaviour, IAnimatorStateEventReceiver, IPosable
    {
        /// <summary>
        /// リップシンクしきい値
        /// </summary>
		[SerializeField, CustomLabel("リップシンクしきい値")] private float lipSyncThreshHold = 0.001f;
        
        //表情変更時のアルファ値変更時間
        private const float APLHA_CHANGE_DURATION = 0.1f;

        //フォーカスOff時の表示Order
        private const int SORTING_ORDER_INACTIVE = 1;

        //フォーカスOn時の表示Order
        private const int SORTING_ORDER_ACTIVE = 2;

        //アニメーションコントローラー参照
        private AdvCharaAnimatorController animatorCtrl = null;

        //アクション対象オブジェクト参照
        private Transform transformActionTarget = null;

        //振動アニメーター
        private DG.Tweening.Tweener shakeTweener = null;

        //拡縮アニメーター
        private DG.Tweening.Tweener scaleTweener = null;

        //リップシンク中かどうかフラグ
        private bool isLipSyncPlaying = false;

        //トラックID
        private int voiceTrackIdx = -1;

        //表示中かどうか
        private bool isVisibled = false;

        //表示アニメーション中かどうか
        private bool isShowing = false;

        //非表示アニメーション
        private Sequence hideSequence = null;

        //ポーズ中かどうか
        private bool isPausing = false;
        
        //表示画像
        private SpriteRenderer[] spriteList = null;

        //ソートグループ
        private UnityEngine.Rendering.SortingGroup sortingGroup = null;

        //キャラ色
        private Color currentColor = Color.white;

        /// <summary>
        /// 初期化処理
        /// </summary>
        private void Awake() {
            // Every later step reaches the sprites, the sorting group and the action tweens
            // through this child, so the prefab needs an AdvCharaAnimatorController below this
            // object.
            animatorCtrl = this.GetComponentInChildren<AdvCharaAnimatorController>();

            //アニメーションコントローラーを制御することで全画像が動かせる
            transformActionTarget = animatorCtrl.transform;

            //表示画像参照
            spriteList = transformActionTarget.GetComponentsInChildren<SpriteRenderer>(true);

            //ソーティンググループ参照
            sortingGroup = transformActionTarget.GetComponent<UnityEngine.Rendering.SortingGroup>();
        }

        /// <summary>
        /// 初期化処理
        /// </summary>
        public void Initialize() {
            // A voiceTrackIdx of -1 means no voice is assigned, so Update skips lip-sync polling
            // until SetLipMotion supplies a track.
            this.isVisibled = false;
            this.isLipSyncPlaying = false;
            this.voiceTrackIdx = -1;
            this.isPausing = false;

            //Transformアニメーションを停止
            transformActionTarget.DOKill();
            // Stored tweeners are killed and cleared so that a later Pause or Resume does not act
            // on tweens from a previous scene.
            if (this.shakeTweener != null) {
                this.shakeTweener.Kill();
                this.shakeTweener = null;
            }
            if (this.scaleTweener != null) {
                this.scaleTweener.Kill();
                this.scaleTweener = null;
            }

            // Killing this transform stops Move tweens, and DOTween.Kill(this) stops the fade
            // sequences that Show and Hide attach with SetTarget(this).
            this.transform.DOKill();
            DOTween.Kill(this);
            this.isShowing = false;
            // The colour resets to white so the next Show fades to full brightness; the sprites
            // themselves are set to transparent black.
            this.currentColor = Color.white;

            //非表示状態
            this.ChangeSpritesColor(0f, 0f, 0f, 0f);

            //アニメーションコントローラー初期化
            animatorCtrl.Initialize(this);
        }

        /// <summary>
        /// 更新
        /// </summary>
        private void Update() {
            //リップシンク判定
            if (this.voiceTrackIdx > -1 && !this.isPausing) {
                // The animator is told only when the state flips. For example, with a threshold of
                // 0.001 and a volume of 0.0005 the lips stop once and are not retriggered each
                // frame.
                bool is_lipsynk_valid = (GameApplication.I.Sound.GetVoiceVolume(this.voiceTrackIdx) > this.lipSyncThreshHold);
                if (this.isLipSyncPlaying != is_lipsynk_valid) {
                    this.animatorCtrl.SetLipMotion(is_lipsynk_valid);
                    this.isLipSyncPlaying = is_lipsynk_valid;
                }
            }
        }

        /// <summary>
        /// 初期座標設定
        /// </summary>
        public void SetInitialPosition(Vector2 initial_pos) {
            this.transform.localPosition = initial_pos;
        }

        /// <summary>
        /// 表示
        /// </summary>
        public void Show(float duration) {

            Debug.Log($"キャラ表示:{this.gameObject.name}: 時間 = {duration}");

            // Hide with a duration deactivates the object, so it is reactivated before the
            // animator and sprites are touched.
            this.gameObject.SetActive(true);

            //待機ポーズ
            this.sortingGroup.sortingOrder = SORTING_ORDER_ACTIVE;
            // Show always forces the active sorting order, the idle pose and the neutral face,
            // even when the character is already visible. A visible character resets its pose
            // and face and is repainted at full brightness without fading again.
            this.animatorCtrl.SetPose("待機");
            
            //真顔
            this.ChangeFacial(Chara_ADV_01Define.FACIAL_STATE.Facial00.ToString(), GameDefine.SHOE_TYPE.NONE, false, false);

            //表示放出
            if (this.hideSequence != null && this.hideSequence.IsActive()) {
                // A killed sequence does not run its OnComplete, so the character stays partly
                // faded and active. Clearing isVisibled lets the full fade-in below run from
                // black.
                this.hideSequence.Kill();
                this.isVisibled = false;
            }
            if (this.isVisibled == false) {
                this.isVisibled = true;
                // The fade-in has two stages. First alpha goes from 0 to 1 on black over 0.1 s,
                // then RGB ramps from black to currentColor over the duration. For example,
                // currentColor (1, 0.5, 0.5) at value 0.5 gives (0.5, 0.25, 0.25, 1). The callback
                // reads currentColor on every tick, so a ChangeColor during the fade is honoured.
                if (duration > 0f) {
                    //フェードイン
                    this.isShowing = true;
                    this.ChangeSpritesColor(0f, 0f, 0f, 0f);
                    DOTween.Sequence().SetTarget(this)
                        .Append(DOVirtual.Float(0f, 1f, APLHA_CHANGE_DURATION,(float value) => {
                            this.ChangeSpritesColor(0f, 0f, 0f, value);
                        }))
                        .Append(DOVirtual.Float(0f, 1f, duration,(float value) => {
                            this.ChangeSpritesColor(value * this.currentColor.r,value * this.currentColor.g,  value * this.currentColor.b, 1f);
                        })).OnComplete(() => {
                            this.ChangeSpritesColor(this.currentColor.r, this.currentColor.g,  this.currentColor.b, 1f);
                            this.isShowing = false;
                        });
                    
                }
                else {
                    //即座に表示
                    this.ChangeSpritesColor(this.currentColor.r, this.currentColor.g,  this.currentColor.b, 1f);
                }
            }
            else if (this.isShowing == false) {
                // A character that is visible and not mid-fade is repainted at once. During a
                // fade-in the running sequence is left to finish with the current colour.
                this.ChangeSpritesColor(this.currentColor.r, this.currentColor.g,  this.currentColor.b, 1f);
            }
        }

        /// <summary>
        /// 非表示
        /// </summary>
        public void Hide(float duration) {
            // With a zero or negative duration the character vanishes and deactivates immediately
            // without a sequence.
            if (duration <= 0) {
                this.ChangeSpritesColor( 0f, 0f, 0f, 0f);
                this.gameObject.SetActive(false);
                this.isVisibled = false;
            } else {
                
                // The start brightness matches Focus dimming, so an unfocused character (order 1,
                // drawn at half brightness) begins at 0.5 and does not jump back to full before
                // darkening.
                float begin_val = this.sortingGroup.sortingOrder == SORTING_ORDER_ACTIVE ? 1f : 0.5f;
                
                // The sequence is stored so Show can cancel it. It darkens RGB to black at full
                // alpha, fades alpha out over 0.1 s, and only then deactivates the object and
                // clears isVisibled.
                this.hideSequence = DOTween.Sequence().SetTarget(this)
                    .Append(DOVirtual.Float(begin_val, 0f, duration,(float value) => {
                         this.ChangeSpritesColor(value * this.currentColor.r, value * this.currentColor.g,value * this.currentColor.b, 1f);
                    }))
                    .Append(DOVirtual.Float(1f, 0f, APLHA_CHANGE_DURATION,(float value) => {
                        this.ChangeSpritesColor( 0f, 0f, 0f, value);
                    })).OnComplete(() => {
                        
                        this.ChangeSpritesColor( 0f, 0f, 0f, 0f);
                        this.gameObject.SetActive(false);
                        this.isVisibled = false;
                    });
            }
        }

        /// <summary>
        /// キャラ表情変更
        /// </summary>
        public void ChangeFacial(string facial_type, GameDefine.SHOE_TYPE shoe_type, bool is_tear, bool is_sweat) {

            Debug.Log($"キャラ表情変更:{this.gameObject.name}:顔 = {facial_type} / 照れ = {shoe_type} / 涙 = {is_tear} / 汗 = {is_sweat}");

            // The object is activated first so the animator parameters are set on a live animator.
            // Show also calls this with the neutral face.
            this.gameObject.SetActive(true);
            this.animatorCtrl.SetFacial(facial_type);
            this.animatorCtrl.SetShoe(shoe_type);
            this.animatorCtrl.SetTear(is_tear);
            this.animatorCtrl.SetSweat(is_sweat);
        }

        /// <summary>
        /// キャラアクション
        /// </summary>
        public void ChangeMotion( string motion_name) {
            this.animatorCtrl.SetPose(motion_name);
        }

        /// <summary>
        /// キャラ色変更
        /// </summary>
        public void ChangeColor(Color color) {

            // The colour is always stored. While isShowing is set, the fade-in callbacks pick it
            // up, so applying it now would be overwritten anyway. The direct path uses alpha 1 and
            // ignores focus dimming.
            this.currentColor = color;

            if (this.isShowing) {
                //登場中は表示中の後に変更
                return;
            }
            this.ChangeSpritesColor(color.r, color.g, color.b);
        }

        /// <summary>
        ///キャラ移動
        /// </summary>
        public void Move(Vector2 destination, float duration) {
            // SetRelative makes the destination an offset from the current local position: (100,
            // 0) moves 100 units right, not to x = 100.
            this.transform.DOLocalMove(destination, duration).SetRelative();
        }

        /// <summary>
        /// 振動
        /// </summary>
        public void Shake(bool is_begin, float duration) {

            // Any running shake is killed first so shakes never stack. Calling with is_begin false
            // therefore just stops the shake.
            this.shakeTweener?.Kill();
            this.shakeTweener = null;

            if (is_begin) {
                // The shake moves the action target only along X with strength 10, leaving this
                // transform free for Move tweens.
                this.shakeTweener = this.transformActionTarget.DOShakePosition(duration, new Vector3(10f, 0f, 0f));
            }
        }

        /// <summary>
        /// 拡縮
        /// </summary>
        public void Scale(float scale_rate, float duration) {

            Debug.Log($"ADVキャラ:拡縮:{scale_rate} / {duration}");

            // A zero duration sets a uniform scale immediately. For example, scale_rate 1.5 gives
            // (1.5, 1.5, 1.5).
            if (duration <= 0f) {
                this.transformActionTarget.localScale = Vector3.one * scale_rate;
                return;
            }

            // The tween is kept so Pause and Resume can reach it.
            this.scaleTweener = this.transformActionTarget.DOScale(scale_rate, duration);
        }

        /// <summary>
        /// リップモーション運動
        /// </summary>
        public void SetLipMotion(bool is_begin, int voice_track_idx) {
            // The track index is stored whether is_begin is true or false, and Update polls it.
            // Only -1 stops the lips here and now.
            this.voiceTrackIdx = voice_track_idx;

            Debug.Log($"ADVCharaCtrl::SetLipMotion [{this.gameObject.transform.parent.parent.gameObject.name}/{this.gameObject.name} ] ({is_begin}, {voice_track_idx})");

            //アクティブボイス無し時は基本的に解除
            if (voice_track_idx == -1) {
                this.animatorCtrl.StopLipMotion();
            }
        }

        /// <summary>
        /// フォーカス状態変更
        /// </summary>
        public void Focus(bool is_on) {

            // Hidden characters ignore focus changes. The SortingGroup order serves as the stored
            // focus state, and an unchanged state returns early without repainting.
            if (this.isVisibled == false) {
                return;
            }

            if ( (is_on && this.sortingGroup.sortingOrder == SORTING_ORDER_ACTIVE)
                 || (is_on == false && this.sortingGroup.sortingOrder == SORTING_ORDER_INACTIVE) ) {
                return;
            }

            // Unfocused characters go behind focused ones with halved RGB. For example, white
            // becomes (0.5, 0.5, 0.5, 1).
            float alpha = is_on ? 1f : 0.5f;
            this.sortingGroup.sortingOrder = is_on ? SORTING_ORDER_ACTIVE : SORTING_ORDER_INACTIVE;
            this.ChangeSpritesColor(alpha* currentColor.r, alpha* currentColor.g, alpha* currentColor.b);
        }

        /// <summary>
        /// 色変更
        /// </summary>
        private void ChangeSpritesColor(float red, float green, float blue, float alpha = 1f) {
            Color color = new Color(red, green, blue, alpha);
            
            // The list was collected including inactive renderers, so hidden parts receive the
            // same colour as visible ones.
            foreach(SpriteRenderer eachSprite in spriteList) {
                eachSprite.color = color;
            }
        }

		/// <summary>
		/// 動きを止める
		/// </summary>
		public void Pause() {
            // isPausing halts lip-sync polling. DOTogglePause flips the pause state of this
            // transform's Move tweens, so Pause and Resume must alternate; two Pause calls in a
            // row would restart them.
            this.isPausing = true;
			animatorCtrl.Pause();
            this.shakeTweener?.Pause();
            this.scaleTweener?.Pause();
			this.transform.DOTogglePause();
		}

		/// <summary>
		/// 動きを再開する
		/// </summary>
		public void Resume() {
            this.isPausing = false;
			animatorCtrl.Resume();
            this.shakeTweener?.Play();
            this.scaleTweener?.Play();
			this.transform.DOTogglePause();
		}

        #region IAnimatorStateEventReceiver Method

        /// <summary>
        /// アニメステートが始まった
        /// </summary>
        public void OnAnimatorStateEnter(int layer_idx, int state_id) {
            // The animator state callbacks have empty bodies, so animator state events cause no
            // reaction in this class.
            ;
        }

        /// <summary>
        /// アニメステートが更新
        /// </summary>
        public void OnAnimatorStateUpdate(int layer_idx, int state_id, int frame_count) {
            ;
        }

        /// <summary>
        /// アニメステートが終了
        /// </summary>
        public void OnAnimatorStateFinish(int layer_idx, int state_id) {
            ;
        }

        /// <summary>
        /// アニメステートが抜けた
        /// </summary>
        public void OnAnimatorStateExit(int layer_idx, int state_id) {
            ;
        }

        #endregion
    }
}
