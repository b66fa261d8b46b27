/*
 * Drives a character's animator for story scenes by turning each request into a cross-fade on a
 * fixed animator layer: pose on layer 0, expression on 2, mouth on 3, and the cheek, tear and
 * sweat overlays on 4 to 6. Enum values become state names through ToString, so each enum member's
 * name must match an animator state on its layer. The overlays switch at once, while poses blend
 * over a quarter second.
 */
using Cymemex.Framework;

namespace Alriria
{
    public class AdvCharaAnimatorController : CharacterAnimatorController
    {
        private const int ANIMATOR_LAYER_NORMAL = 0;
        private const int ANIMATOR_LAYER_FACE = 2;
        private const int ANIMATOR_LAYER_MOUTH = 3;
        private const int ANIMATOR_LAYER_SHOE = 4;
        private const int ANIMATOR_LAYER_TEAR = 5;
        private const int ANIMATOR_LAYER_SWEAT = 6;

        /// <summary>
        /// A zero cross-fade makes the expression, mouth and overlay layers jump straight to the
        /// new state instead of blending.
        /// </summary>
        private const float CROSS_FADE_DURATION_ADV = 0.0F;
        private const float CROSS_FADE_DURATION_POSE = 0.25F;

        public void SetFacial(string facial_name)
        {
            StartAnimation(ANIMATOR_LAYER_FACE, facial_name, CROSS_FADE_DURATION_ADV);
		}

        public void SetShoe(GameDefine.SHOE_TYPE shoe_type)
        {
            // LITE shows Cheek, STRONG shows Shy, and any other shoe type falls back to Default.
            var state = Chara_ADV_01Define.CHEEK_STATE.Default;
            if (shoe_type == GameDefine.SHOE_TYPE.LITE)
            {
                state = Chara_ADV_01Define.CHEEK_STATE.Cheek;
            }
            else if (shoe_type == GameDefine.SHOE_TYPE.STRONG)
            {
                state = Chara_ADV_01Define.CHEEK_STATE.Shy;
            }

            StartAnimation(ANIMATOR_LAYER_SHOE, state.ToString(), CROSS_FADE_DURATION_ADV);
		}

		public void SetTear(bool is_on)
		{
            Chara_ADV_01Define.TEAR_STATE state = is_on ? Chara_ADV_01Define.TEAR_STATE.Tear : Chara_ADV_01Define.TEAR_STATE.OFF;
            StartAnimation(ANIMATOR_LAYER_TEAR, state.ToString(), CROSS_FADE_DURATION_ADV);
		}

		public void SetSweat(bool is_on)
		{
            Chara_ADV_01Define.SWEAT_STATE state = is_on ? Chara_ADV_01Define.SWEAT_STATE.Sweat : Chara_ADV_01Define.SWEAT_STATE.OFF;
            StartAnimation(ANIMATOR_LAYER_SWEAT, state.ToString(), CROSS_FADE_DURATION_ADV);
		}

        public void SetPose(string pose_name)
		{
            // The game data model first converts the pose name into an animator state label, so
            // callers pass pose names rather than state names.
            var tmp_str = SingletonMonoBehaviour<Core>.I.App.gameDataModel.GetPoseAnimationLabel(pose_name);
            StartAnimation(ANIMATOR_LAYER_NORMAL, tmp_str, CROSS_FADE_DURATION_POSE);
        }

        public void SetLipMotion(bool is_on)
        {
			Chara_ADV_01Define.LIP_STATE state = is_on ? Chara_ADV_01Define.LIP_STATE.Lip : Chara_ADV_01Define.LIP_STATE.Empty;
			StartAnimation(ANIMATOR_LAYER_MOUTH, state.ToString(), CROSS_FADE_DURATION_ADV);
        }

        public void StopLipMotion()
        {
            StartAnimation(ANIMATOR_LAYER_MOUTH, Chara_ADV_01Define.LIP_STATE.Empty.ToString(), CROSS_FADE_DURATION_ADV);
        }

        public override void Pause()
        {
            base.Pause();
        }

        public override void Resume()
        {
            base.Resume();
        }
    }
}
