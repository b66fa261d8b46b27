/*
 * One entry in the save-slot list. It shows the slot number, save date, play time and map
 * thumbnail, or dash placeholders when the slot holds no data. SetFocus and the SetNextTo methods
 * apply fixed scale and alpha pairs, from 1 and 1 down to 0.6 and 0.15, either tweened or set at
 * once. Initialize must run first, because it gathers the images and texts that SetAlpha tints.
 */
using UnityEngine;
using Cymemex.UI;
using DG.Tweening;

namespace Alriria
{
    public class SaveSlotButton : SelectableBase
    {
        public bool IsEmpty {get; private set;}

        [SerializeField]
        Transform rootTransform;
        [SerializeField]
        SuperTextMesh slotNo;
        [SerializeField]
        SuperTextMesh date;
        [SerializeField]
        SuperTextMesh playTime;
        [SerializeField]
        UnityEngine.UI.Image thumbnail;
        [SerializeField]
        UnityEngine.UI.Image noiseImage;

        const float SCALE_DURATION = 0.3f;

        string DATE_WHEN_THERE_IS_NO_DATA = "----/--/-- --:--";
        string TIME_WHEN_THERE_IS_NO_DATA = "--:--:--";

        /// <summary>
        /// Gathered from every child Image, so the thumbnail and noise image are tinted along with
        /// the strokes.
        /// </summary>
        UnityEngine.UI.Image[] images; // ストローク＆ノイズ用
        SuperTextMesh[] texts;
        float FOCUS_SIZE = 1;
        float FOCUS_ALPHA = 1;
        float NEXT_TO_ONE_SIZE = 0.8f;
        float NEXT_TO_ONE_ALPHA = 0.4f;
        float NEXT_TO_TOW_SIZE = 0.7f;
        float NEXT_TO_TOW_ALPHA = 0.25f;
        float NEXT_TO_THREE__SIZE = 0.6f;
        float NEXT_TO_THREE_ALPHA = 0.15f;

        //--------------------------------
        // Public Method
        //--------------------------------
        public void Initialize(int slot_no, GameData.GameSaveData save_data)
        {
            //初期化
            this.slotNo.text = slot_no.ToString();
            // Reflect runs before the child components are gathered. The gathering does not depend
            // on the data, so this order does not change what is collected.
            this.Reflect(save_data);

            this.images = this.GetComponentsInChildren<UnityEngine.UI.Image>();
            this.texts = this.GetComponentsInChildren<SuperTextMesh>();

            OnFocusOut();
        }
        // 表示切替
        public void SetActive(bool value)
        {
            this.rootTransform.gameObject.SetActive(value);
        }
        // データの反映
        public void Reflect(GameData.GameSaveData save_data)
        {
            // A null save_data marks the slot as empty. IsEmpty then selects the placeholders and
            // hides the thumbnail.
            this.IsEmpty = (save_data == null);

            // The format separates date and time with a full-width space.
            this.date.text = this.IsEmpty ? DATE_WHEN_THERE_IS_NO_DATA : save_data.SavedTime.ToString("yyyy/MM/dd　HH:mm");
            this.playTime.text = this.IsEmpty ? TIME_WHEN_THERE_IS_NO_DATA : save_data.GetElapsedPlayTime();
            // The thumbnail is looked up by the map name stored in the save.
            this.thumbnail.sprite = this.IsEmpty ? null : Cymemex.Framework.SingletonMonoBehaviour<Cymemex.Framework.Core>.I.App.gameDataModel.GetMapThumbnail(save_data.SearchMapInfo.MapName);
            this.thumbnail.enabled = !this.IsEmpty;
        }
        private void SetScale(float value, bool is_play_anim)
        {
            if(is_play_anim)
            {
                // The animated path tweens over 0.3 s. The instant path sets only X and Y, leaving
                // Z as it was.
                this.rootTransform.DOScale(value, SCALE_DURATION);
            }
            else
            {
                rootTransform.SetLocalScaleX(value);
                rootTransform.SetLocalScaleY(value);
            }
        }
        private void SetAlpha(float value)
        {
            foreach(var image in images)
            {
                // Each colour is replaced with white at the given alpha, so any other tint on
                // these graphics is lost.
                image.color = new Color(1,1,1,value);
            }
            foreach(var text in texts)
            {
                text.color = new Color(1,1,1,value);

                text.enabled = false;
                text.enabled = true;
            }
        }
        public void SetNextToOne(bool is_play_anim = true)
        {
            SetScale(NEXT_TO_ONE_SIZE, is_play_anim);
            SetAlpha(NEXT_TO_ONE_ALPHA);
        }
        public void SetNextToTow(bool is_play_anim = true)
        {
            SetScale(NEXT_TO_TOW_SIZE, is_play_anim);
            SetAlpha(NEXT_TO_TOW_ALPHA);
        }
        public void SetNextToThree(bool is_play_anim = true)
        {
            SetScale(NEXT_TO_THREE__SIZE, is_play_anim);
            SetAlpha(NEXT_TO_THREE_ALPHA);
        }
        /// <summary>
        /// value chooses tweened or instant scaling, and is_noise shows or hides the noise image.
        /// OnFocus uses both, while OnFocusOut only hides the noise, so callers must set the
        /// unfocused scale and alpha themselves.
        /// </summary>
        public void SetFocus(bool value, bool is_noise)
        {
            noiseImage.enabled = is_noise;
            SetScale(FOCUS_SIZE, value);
            SetAlpha(FOCUS_ALPHA);
        }
        //--------------------------------
        // Event
        //--------------------------------
        public override void OnFocus()
        {
            SetFocus(true, true);
        }
        public override void OnFocusOut()
        {
            this.noiseImage.enabled = false;
        }
        /// <summary>
        /// The remaining selection states leave this button's appearance unchanged.
        /// </summary>
        public override void OnDisabled() { }
        public override void OnNormal() { }
        public override void OnSelect() { }
        public override void OnSelected() { }
    }
}
