/*
 * Swaps and hides the ADV background with a rule-image transition. The new sprite goes on a front
 * image whose UITransitionEffect effectFactor is tweened, and it is then copied to bgImage.
 * BURN_TRANSITION_ID routes the transition through the dissolve image and effect instead of the
 * normal pair. The background also has two independent motions: a DOTween shake started by
 * PlayVibration, and a Perlin-noise drift that Update applies while isPlayShake is set.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIEffects;

namespace Alriria {

    /// <summary>
    /// ADVの背景画像コントローラー
    /// </summary>
    public class BackgroundController : MonoBehaviour 
    {
        /// <summary>
        /// 焼却トランジション番号
        /// </summary>
        private const int BURN_TRANSITION_ID = 9;
        /// <summary>
        /// SHAKE_ATTEN_RATE serves both as the Lerp rate of the noise drift and as the cycle length
        /// of the endless vibration.
        /// </summary>
        private const float SHAKE_ATTEN_RATE = 1.0f;
        private const float SHAKE_NOISE_SPEED = 0.5f;
        private const float SHAKE_NOISE_COEFF = 1.0f;

        [SerializeField] private Image bgImage = null;
        [SerializeField] private Image frontImage = null;
        [SerializeField] private Image dissolveFrontImage = null;
        [SerializeField] private UITransitionEffect dissolveEffect = null;
        [SerializeField] private UITransitionEffect transitionEffect = null;

        /// <summary>
        ///表示中の効果UI参照 
        /// </summary>
        private Image currentFrontImage = null;

        /// <summary>
        /// 表示中のトランジション効果コントローラ参照 
        /// </summary>
        private UITransitionEffect currentTransitionEffect = null;

        /// <summary>
        /// 背景振動アニメーター 
        /// </summary>
        private Tweener vibrateTween = null;

        /// <summary>
        /// シェイク時ノイズ位置座標
        /// </summary>
        private Vector3 shakeNoizePos;

        /// <summary>
        /// 背景のシェイク（カメラワーク）を実行中かどうかフラグ
        /// </summary>
        private bool isPlayShake = false;

        /// <summary>
        /// 更新
        /// </summary>
        private void Update() {

            if (!this.isPlayShake) {
                return;
            }

            // Each axis samples the noise at different offsets, so X and Y wander independently.
            // Subtracting 0.5 centres the roughly 0 to 1 noise on the origin. Lerp by deltaTime ×
            // 1 moves about 1/60 of the remaining gap per frame at 60 fps, which gives a slow
            // drift. Z is kept.
            float noize_time = Time.time * SHAKE_NOISE_SPEED;
            float noize_x = Mathf.PerlinNoise(noize_time,       noize_time + 5f) * SHAKE_NOISE_COEFF;
            float noize_y = Mathf.PerlinNoise(noize_time + 10f, noize_time + 15f) * SHAKE_NOISE_COEFF;
            this.shakeNoizePos.x = noize_x - 0.5f;
            this.shakeNoizePos.y = noize_y - 0.5f;
            this.shakeNoizePos.z = this.transform.position.z;
            transform.position = Vector3.Lerp(transform.position, this.shakeNoizePos, (Time.deltaTime * SHAKE_ATTEN_RATE));
        }

        /// <summary>
        /// 背景画像表示
        /// </summary>
        public void ShowBackGround( int bg_id, int transition_id, float duration, Action complete_callback) {

            var game_data_model = GameApplication.I.App.gameDataModel;

            //トランジション画像
            Texture2D transition_rule_img = game_data_model.GetTransitionRuleImg(transition_id);

            //背景画像
            Sprite bg_img = game_data_model.GetBgImage(bg_id);

            //フロント画像コントロール
            //焼却演出かどうかで切り替え
            bool is_burn_effect = (transition_id == BURN_TRANSITION_ID);
            // Only one of the two front images is enabled, and it receives the new background
            // sprite.
            this.frontImage.enabled = !is_burn_effect;
            this.dissolveFrontImage.enabled = is_burn_effect;
            this.currentFrontImage = is_burn_effect ? this.dissolveFrontImage : this.frontImage;
            this.currentFrontImage.sprite = bg_img;

            //トランジション効果コントロール
            //焼却演出かどうかで切り替え
            this.currentTransitionEffect = (transition_id == BURN_TRANSITION_ID ? dissolveEffect : this.transitionEffect);
            // The effectFactor runs from 0 to 1 to reveal the front image over the duration. When
            // it completes, the sprite moves to bgImage, frontImage is disabled and the factor
            // resets to 0 for the next transition.
            this.currentTransitionEffect.transitionTexture = transition_rule_img;
            this.currentTransitionEffect.effectFactor = 0f;
            DOTween.To(() => this.currentTransitionEffect.effectFactor, n => this.currentTransitionEffect.effectFactor = n, 1f, duration)
                .OnComplete(() => { 
                    this.bgImage.sprite = bg_img;
                    this.bgImage.enabled = true;
                    this.frontImage.enabled = false;
                    this.currentTransitionEffect.effectFactor = 0f;
                    complete_callback?.Invoke();
                });
        }

        /// <summary>
        /// 背景画像表示非表示
        /// </summary>
        public void HideBackGround(int transition_id, float duration, Action complete_callback) {

            var game_data_model = GameApplication.I.App.gameDataModel;
            
            //トランジション画像
            Texture2D transition_rule_img = game_data_model.GetTransitionRuleImg(transition_id);
            
            //フロント画像コントロール
            this.bgImage.enabled = false;

            //焼却演出かどうかで切り替え
            bool is_burn_effect = (transition_id == BURN_TRANSITION_ID);
            this.frontImage.enabled = !is_burn_effect;
            this.dissolveFrontImage.enabled = is_burn_effect;
            this.currentFrontImage = is_burn_effect ? this.dissolveFrontImage : this.frontImage;
            this.currentFrontImage.sprite = this.bgImage.sprite;

            //トランジション効果コントロール
            //焼却演出かどうかで切り替え
            this.currentTransitionEffect = (is_burn_effect ? dissolveEffect : this.transitionEffect);
            this.currentTransitionEffect.transitionTexture = transition_rule_img;
            // Here the factor runs from 1 down to 0 to take the picture away, after which the
            // front image is disabled and the callback fires.
            this.currentTransitionEffect.effectFactor = 1f;
            DOTween.To(() => this.currentTransitionEffect.effectFactor, n => this.currentTransitionEffect.effectFactor = n, 0f, duration)
                .OnComplete(() => { 
                    this.currentFrontImage.enabled = false;
                    complete_callback?.Invoke();
                });
        }

        /// <summary>
        /// 表示リセット
        /// </summary>
        public void ResetAll() {
            // All three images are disabled and the noise drift stops. The vibration tween and the
            // current position are left as they are.
            this.bgImage.enabled = false;
            this.frontImage.enabled = false;
            this.dissolveFrontImage.enabled = false;
            this.isPlayShake = false;
        }

        /// <summary>
        /// 振動開始
        /// </summary>
        public void PlayVibration(float duration) {
            
            //実行中かもしれないので止める
            this.StopVibration();

            // A negative duration loops a one-second shake until StopVibration. Otherwise one
            // shake runs for the given time.
            if ( duration < 0f) {
                //無限ループ（停止するまで）で振動
                this.vibrateTween = this.transform.DOShakePosition(SHAKE_ATTEN_RATE, new Vector3(10f, 10f, 0f)).SetLoops(-1);
            }
            else {
                //指定時間だけ実行
                this.vibrateTween = this.transform.DOShakePosition(duration, new Vector3(10f, 10f, 0f));
            }
        }

        /// <summary>
        /// 振動停止
        /// </summary>
        public void StopVibration() {
            // Stopping restores localPosition to zero, so the background's rest position is the
            // origin.
            if (this.vibrateTween != null) {
                this.vibrateTween.Kill();
                this.vibrateTween = null;

                this.transform.localPosition = Vector3.zero;
            }
        }

        /// <summary>
        /// シェイク開始
        /// </summary>
        public void PlayShake(bool is_on, float duration) {
            // A positive duration clears the flag after that time through the coroutine. Zero or
            // less leaves the drift running until another call or ResetAll turns it off.
            this.isPlayShake = is_on;
            
            if (duration > 0f) {
                //シェイク終了待ち
                StartCoroutine(this.WaitForShakeFinish(duration));
            }
        }

        /// <summary>
        /// シェイク終了待ち
        /// </summary>
        private IEnumerator WaitForShakeFinish(float duration) {

            yield return new WaitForSeconds(duration);

            // After the timed drift, world X and Y snap back to 0 while Z is kept.
            var pos = this.transform.position;
            pos.x = pos.y = 0f;
            this.transform.position = pos;

            this.isPlayShake = false;
        }
    }
}
