/*
 * Owns the ADV characters, at most one AdvCharaController per ACTOR, and forwards scenario
 * commands to them. Show creates each character from its prefab the first time and later
 * reactivates that same instance. Hide, ChangeFacial, Action, ChangeColor, Move, Scale and a
 * single-actor Shake index the dictionary directly, so they expect the actor to have been shown
 * before; SetLipMotion and GetTargetActorPosition check first. Shake with ALL, Focus, Pause,
 * Resume and RestAll loop over every character created so far, visible or not.
 */
using System;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Utils;
using System.Collections.Generic;

namespace Alriria
{
    /// <summary>
    /// ADV中のキャラクターパーツのポートレート用制御クラス
    /// </summary>
    public class AdvPortraitController : MonoBehaviour, IPosable
    {
        /// <summary>
        /// キャラ管理クラスの差込パレンツ
        /// </summary>
        Dictionary<GameDefine.ACTOR, AdvCharaController> charaSlotList = null;

        /// <summary>
        /// 初期化
        /// </summary>
        private void Awake() {
            // The dictionary stays empty until the first Show, so loops run over nothing before
            // that.
            this.charaSlotList = new Dictionary<GameDefine.ACTOR, AdvCharaController>();
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize() {
            // Characters are only deactivated, not destroyed or re-initialised, so a later Show
            // reuses them with their stored colour and scale.
            foreach(var each  in this.charaSlotList) {
                each.Value.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// キャラクターを表示
        /// </summary>
        public void Show(GameDefine.ACTOR actor, Vector2 offset, float duration) {

            //指定の差込パレンツを取得
            if (this.charaSlotList.ContainsKey(actor)) {
                // A known actor is reactivated. A new one is instantiated under this transform,
                // moved recursively to the ADV layer and initialised once, which leaves its
                // sprites transparent for the fade-in in Show.
                this.charaSlotList[actor].gameObject.SetActive(true);
            } else {
                var prefab = GameApplication.I.App.gameDataModel.GetAdvCharaPrefab(actor);
                var chara = GameObject.Instantiate(prefab, transform) as GameObject;
                chara.SetLayerRecursively(LayerMask.NameToLayer("ADV"));
                this.charaSlotList[actor] = chara.GetComponent<AdvCharaController>();
                this.charaSlotList[actor].Initialize();
            }

            //リセットして表示
            var chara_con = this.charaSlotList[actor];
            // The offset is an absolute local position. Later Move calls are relative to it.
            chara_con.SetInitialPosition(offset);
            chara_con.Show(duration);
        }

        /// <summary>
        /// キャラクターを非表示
        /// </summary>
        public void Hide(GameDefine.ACTOR actor, float duration) {
            this.charaSlotList[actor].Hide(duration);
        }

        /// <summary>
        /// キャラ表情変更
        /// </summary>
        public void ChangeFacial( GameDefine.ACTOR actor, string facial_type, GameDefine.SHOE_TYPE shoe_type, bool is_tear, bool is_sweat) {
            this.charaSlotList[actor].ChangeFacial(facial_type, shoe_type, is_tear, is_sweat);
        }

        /// <summary>
        /// キャラアクション
        /// </summary>
        public void Action(GameDefine.ACTOR actor, string motion_name) {
            this.charaSlotList[actor].ChangeMotion(motion_name);
        }

        /// <summary>
        /// キャラ色変更
        /// </summary>
        public void ChangeColor(GameDefine.ACTOR actor, Color color) {
            this.charaSlotList[actor].ChangeColor(color);
        }

        /// <summary>
        /// キャラ移動
        /// </summary>
        public void Move(GameDefine.ACTOR actor, Vector2 destination, float duration) {
            this.charaSlotList[actor].Move(destination, duration);
        }

        /// <summary>
        /// 振動
        /// </summary>
        public void Shake(GameDefine.ACTOR actor, bool is_begin, float duration) {

            //共通アクションかどうか
            if ( actor == GameDefine.ACTOR.ALL) {
                // ALL reaches only characters already created.
                foreach (var each_actor in this.charaSlotList) {
                    each_actor.Value.Shake(is_begin, duration);
                }
            } else {
                this.charaSlotList[actor].Shake(is_begin, duration);
            }
        }

        /// <summary>
        /// 拡縮
        /// </summary>
        public void Scale(GameDefine.ACTOR actor, float scale_rate,  float duration) {
            this.charaSlotList[actor].Scale(scale_rate, duration);
        }

        /// <summary>
        /// リップモーション運動
        /// </summary>
        public bool SetLipMotion(GameDefine.ACTOR actor, bool is_begin, int voice_track_idx) {

            bool ret = false;

            //Ownerが本人であることが前提となる
            AdvCharaController chara_con;
            // Lip motion is delivered only to a character that exists and is active in the
            // hierarchy. The return value tells the caller whether it was delivered.
            if ( this.charaSlotList.TryGetValue(actor, out chara_con) && chara_con.gameObject.activeInHierarchy ) {
                chara_con.SetLipMotion(is_begin, voice_track_idx);
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// 対象キャラクターのポジションを取得
        /// </summary>
        public Vector3 GetTargetActorPosition(GameDefine.ACTOR actor) { 
            if (this.charaSlotList.ContainsKey(actor)) {
                return this.charaSlotList[actor].transform.localPosition;
            }
            // An actor never shown reports the origin.
            return Vector3.zero;
        }

        /// <summary>
        /// 全々表示をリセット
        /// </summary>
        public void RestAll() {
            // Shake stops, scale returns to 1 instantly, and Hide with zero duration deactivates
            // each character.
            foreach( var each in charaSlotList) {
                var chara = each.Value;
                chara.Shake(false, 0f);
                chara.Scale(1f, 0f);
                chara.Hide(0f);
            }
        }

        /// <summary>
        /// フォーカスを設定
        /// </summary>
        public void Focus(GameDefine.ACTOR actor) {
            foreach( var each in this.charaSlotList) {
                // The named actor is focused and every other character is dimmed. An actor not in
                // the dictionary leaves all visible characters dimmed.
                each.Value.Focus(each.Key.Equals(actor));
            }
        }

        /// <summary>
        /// 動きを一時停止
        /// </summary>
        public void Pause() {
            foreach( var each in this.charaSlotList) {
                // Each character's Pause toggles its Move tweens, so this must alternate with
                // Resume.
                each.Value.Pause();
            }
        }

        /// <summary>
        /// 動きを再開
        /// </summary>
        public void Resume() {
            foreach( var each in this.charaSlotList) {
                each.Value.Resume();
            }
        }
    }
}
