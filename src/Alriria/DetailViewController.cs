/*
 * Item detail panel shown and hidden through the alpha of its CanvasGroup. Awake and Initialize
 * make it invisible. Open and Close tween the alpha to 1 or 0 over FADE_DURATION and then run the
 * callback. UpdateView looks up the item in the game data model and shows either its sprite, name
 * and description, or a not-possessed placeholder.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Cymemex.Framework;
using Cymemex.Framework.Localize;

namespace Alriria{
    public class DetailViewController : MonoBehaviour, IViewer{
        private const float FADE_DURATION = 0.25f;
        private const int NOT_POSSESSED_LOCALIZE_ID = 1;

        [SerializeField]
        private Image itemImage;

        [SerializeField, CustomLabel("ラベル：アイテム名")]
        private STMLocalizeText itemNameLabel;

        [SerializeField, CustomLabel("ラベル：アイテム説明")]
        private STMLocalizeText itemDescLabel;

        CanvasGroup canvasGroup;

        private void Awake(){
            canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0f;
        }

        private void ProcOpenCloseAnimation(bool is_open, System.Action complete_callback){
            float final_alpha = is_open ? 1f : 0f;

            // The tween starts from whatever the alpha is now, so a Close during an Open fades
            // from the partial value; a null callback is allowed.
            DOTween.To(()=>canvasGroup.alpha, (val)=>canvasGroup.alpha = val, final_alpha, FADE_DURATION).OnComplete(()=>{
                complete_callback?.Invoke();
            });
        }

        public void Initialize(){
            canvasGroup.alpha = 0f;
        }

        public void Open(Action complete_callback){
            Debug.Log("DetailViewController::Open()");
            ProcOpenCloseAnimation(true, complete_callback);
        }

        public void Close(Action complete_callback){
            Debug.Log("DetailViewController::Close()");
            ProcOpenCloseAnimation(false, complete_callback);
        }

        public void UpdateView(int item_id){
            var gd = SingletonMonoBehaviour<Core>.I.App.gameDataModel;
            var item_data = gd.GetItemData(item_id);
            // An item counts as possessed when the script value under its label is non-zero, so a
            // value of 0 shows the placeholder.
            bool is_possessed = gd.GetScriptValue(item_data.label) != 0;
            Debug.Log($"DetailViewController::UpdateView( {item_data.label} : {item_id} ): is_visible = {is_possessed}");

            // 所有状態に応じて画像を切り替え
            itemImage.enabled = is_possessed;
            // In the not-possessed case the image is hidden but keeps its old sprite, and both
            // labels show the shared NOT_POSSESSED_LOCALIZE_ID text.
            if(is_possessed){
                itemImage.sprite = item_data.sprite;
                itemNameLabel.UpdateLocalizeText(item_data.nameLocalizeLabel);
                itemDescLabel.UpdateLocalizeText(item_data.descLocalizeLabel);
            }else{
                itemNameLabel.UpdateLocalizeText(NOT_POSSESSED_LOCALIZE_ID);
                itemDescLabel.UpdateLocalizeText(NOT_POSSESSED_LOCALIZE_ID);
            }
        }
    }
}
