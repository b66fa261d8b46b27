/*
 * Search-scene character animator built on CharacterAnimatorController. It adds grayscale sprite
 * fades, scale and move tweens, and a focus bone found by name on Initialize. A child looping 3D
 * sound follows visibility: SetActive and fade-in make it playable, and fade-out stops it.
 * ResetLeftoverEffect returns color, scale and position to their defaults and stops the sound.
 */
using UnityEngine;
using DG.Tweening;
using Cymemex.Utils;

namespace Alriria{
	public class SearchCharaAnimatorController : CharacterAnimatorController{
        private readonly string FOCUS_BONE_NAME = "bone_focus";
        private const float FADE_DURATION = 0.5f;
        private const float SCALE_DURATION = 0.5f;
        private const float MOVEMENT_DURATION = 0.5f;
        [SerializeField, CustomLabel("モーション")]
        private GameDefine.SEARCH_CHARA_MOTION_STATE motion_state;

        /// <summary>
        /// キャラがつかんで見せるエリアのボーン
        /// </summary>
        public Transform BoneForFocus { get; private set; }

        /// <summary>
        /// モーションの状態
        /// </summary>
        public GameDefine.SEARCH_CHARA_MOTION_STATE MotionState{
            get{
                return motion_state;
            }
        }

        SpriteRenderer[] spriteList;
        Tweener fadeTweener;
        PlaySingle3dSound single3dSoundCtrl;

        protected override void Awake(){
            base.Awake();

            // Captured once in Awake, without inactive children, so renderers added or enabled
            // later are not tinted.
            spriteList = GetComponentsInChildren<SpriteRenderer>();
            single3dSoundCtrl = GetComponentInChildren<PlaySingle3dSound>();
        }

        void OnDestroy(){
            // フェイダを破棄
            if(fadeTweener != null){
                // Killing the tween on destroy keeps its callbacks from touching renderers that
                // are being destroyed.
                fadeTweener.Kill();
                fadeTweener = null;
            }

            single3dSoundCtrl?.StopSound();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(IAnimatorStateEventReceiver receiver){
            base.Initialize(receiver);

            BoneForFocus = transform.FindRecursive(FOCUS_BONE_NAME);
        }

        /// <summary>
        /// 有効化
        /// </summary>
        public void SetActive(bool is_on){
            gameObject.SetActive(is_on);
            single3dSoundCtrl?.SetPlayable(is_on);
        }

        /// <summary>
        /// フェードを開始する
        /// </summary>
        public void StartFade(bool fade_in, float duration, System.Action complete_callback){
            // フェイダを破棄
            if(fadeTweener != null){
                // A killed DOTween tween does not run OnComplete, so a fade interrupted here never
                // calls its callback.
                fadeTweener.Kill();
                fadeTweener = null;
            }

            // 持続時間が設定されていない場合はパラメータから設定
            if(duration < 0){
                // A negative duration uses the 0.5 s default, and exactly 0 finishes immediately
                // below.
                duration = FADE_DURATION;
            }

            // Fade-in goes from 0 to 1 and fade-out from 1 to 0.
            float initial_col_rate = fade_in ? 0 : 1;
            float final_col_rate = 1 - initial_col_rate;

            // 0秒の場合は即時終了
            if(duration == 0){
                // The immediate path also sets alpha to the final value, so fade-out leaves the
                // sprites transparent black and fade-in leaves them opaque white.
                ChangeSpritesColor(final_col_rate, final_col_rate, final_col_rate, final_col_rate);

                // フェードインであれば、持続的なSEを再開する
                single3dSoundCtrl?.SetPlayable(fade_in);

                // フェードアウトであれば、持続的なSEを停止する
                if(!fade_in){
                    single3dSoundCtrl?.StopSound();
                }

                complete_callback?.Invoke();
            }else{
                // フェード開始時のアルファ値を設定
                ChangeSpritesColor(initial_col_rate, initial_col_rate, initial_col_rate, 1f);

                // フェード開始
                fadeTweener = DOVirtual.Float(initial_col_rate, final_col_rate, duration, (float val)=>{
                    ChangeSpritesColor(val, val, val, 1f);
                }).OnComplete(()=>{
                    ChangeSpritesColor(final_col_rate, final_col_rate, final_col_rate, final_col_rate);

                    // フェードインであれば、持続的なSEを再開する
                    single3dSoundCtrl?.SetPlayable(fade_in);

                    // フェードアウトであれば、持続的なSEを停止する
                    if(!fade_in){
                        single3dSoundCtrl?.StopSound();
                    }

                    complete_callback?.Invoke();
                });
            }
        }

        public void StartScale(float scale_rate, float duration, System.Action complete_callback){
            // 持続時間が設定されていない場合はパラメータから設定
            if(duration < 0){
                duration = SCALE_DURATION;
            }

            // Only x and y are scaled. Example: initialScale (1, 1, 1) at rate 2 gives (2, 2, 1).
            Vector3 final_scale = initialScale * scale_rate;
            final_scale.z = initialScale.z;

            transform.DOScale(final_scale, duration).OnComplete(()=>{
                complete_callback?.Invoke();
            });
        }

        public void StartMovement(Vector2 to, float duration, System.Action complete_callback){
            // The zero check comes before the default substitution, so 0 jumps straight to the
            // target and a negative value uses MOVEMENT_DURATION.
            if(duration == 0f){
                transform.SetLocalPosition(to.x, to.y);
                complete_callback?.Invoke();
            }else{
                // 持続時間が設定されていない場合はパラメータから設定
                if(duration < 0){
                    duration = MOVEMENT_DURATION;
                }

                // The Vector2 target becomes a Vector3 with z = 0.
                transform.DOLocalMove(to, duration).OnComplete(()=>{
                    complete_callback?.Invoke();
                });
            }
        }

        /// <summary>
        /// 残留しているエフェクトを初期状態に戻す
        /// </summary>
        public void ResetLeftoverEffect(){
            // フェードしているかもしれないのでアルファを強制的に指定
            ChangeSpritesColor(1f, 1f, 1f, 1f);
            // Scale goes back to initialScale and position to the parent's origin.
            transform.localScale = initialScale;
            transform.localPosition = Vector3.zero;

            // 持続的なSEを強制的に停止する
            single3dSoundCtrl?.StopSound();
        }

        /// <summary>
        /// スプライトの色を変更する
        /// </summary>
        private void ChangeSpritesColor(float red, float green, float blue, float alpha = 1f){
            // All three color channels take the red argument, giving a gray level; green and blue
            // are not read.
            Color col = new Color(red, red, red, alpha);
            foreach(var m_sprite in spriteList){
                m_sprite.color = col;
            }
        }

        /// <summary>
        /// Pause and Resume only defer to the base class.
        /// </summary>
        public override void Pause(){
            base.Pause();
        }

        public override void Resume(){
            base.Resume();
        }
    }
}
