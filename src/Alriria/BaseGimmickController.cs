/*
 * Base behaviour for a gimmick scene. Awake collects the child search points and the background
 * scroll and voice components on this object. SetInterface must run before Initialize or
 * PlayScenario, because both call the message box adaptor and the event sender it stores.
 * Initialize routes every search point's scenario request into the virtual PlayScenario, which
 * forwards it to the event sender. The extra gallery mode cycles "AlbumNN" still animations, and
 * subclasses override Play, Finish, DoCancel and PlayStillAction to add behaviour.
 */
using System;
using System.Linq;
using UnityEngine;
using Cymemex.Framework;
using Cymemex.Framework.Scenario;
using Cymemex.Utils;

namespace Alriria{
	public class BaseGimmickController : MonoBehaviour, IPosable, IGimmick{

		/// <summary>
		/// Entry in a subclass's timed event list: startTime is compared with elapsed seconds,
		/// scenarioLabel is played, and damageRate is passed to the damage effect.
		/// </summary>
		[Serializable]
		protected class TimeLimitEvent{
			public float startTime;
			public string scenarioLabel;
			public int damageRate;
		}

		[SerializeField, CustomLabel("キャンセル可能か？")]
		protected bool isCancelable = true;

		public bool IsCancelable{
			get{
				return isCancelable;
			}
		}

		[SerializeField, CustomLabel("手ブレ表現するか？")]
		protected bool isShakeCameraEnable;

		public bool IsShakeCameraEnable{
			get{
				return isShakeCameraEnable;
			}
		}

		[SerializeField, CustomLabel("ライトが使えるか？")]
		protected bool isLightEnable;

		public bool IsLightEnable{
			get{
				return isLightEnable;
			}
		}

		[SerializeField, CustomLabel("アイテムを使用可能か？")]
		protected bool isItemUsable = true;

		public bool IsItemUsable{
			get{
				return isItemUsable;
			}
		}

		
		[SerializeField, CustomLabel("キャンセル時シナリオ")]
		protected string cancelScenario;

		public string CancelScenario{
			get{
				return cancelScenario;
			}
		}
		
		[SerializeField, CustomLabel("クリア時シナリオ")]
		protected string clearScenario;

		[SerializeField, CustomLabel("失敗時シナリオ")]
		protected string failedScenario;

		[SerializeField, CustomLabel("メッセージボックスタイプ")]
		protected GameDefine.MESSAGE_BOX_TYPE messageBoxType;

		/// <summary>
		/// Filled in Awake with inactive children included, so search points that start disabled
		/// are still initialized and updated.
		/// </summary>
		private SearchPointController[] searchPointList;


		public int GimmickId{get; set;}

		BackgroundScrollController bgScrollCtrl;
		protected GimmickVoiceController voiceCtrl;

		protected GameDefine.EXTRA_MODE extraMode;
		protected GameDefine.EXTRA_STILL_TYPE stillType;

		private IMessageBoxAdaptor messageBoxAdaptor;
		private IGimmickEventSender gimmickEventSender;
		
		protected virtual void Awake(){
			searchPointList = GetComponentsInChildren<SearchPointController>(true);
			bgScrollCtrl = GetComponent<BackgroundScrollController>();
			voiceCtrl = GetComponent<GimmickVoiceController>();

			extraMode = GameDefine.EXTRA_MODE.NONE;
		}

        /// <summary>
        /// 各種インターフェースの設定
        /// </summary>
        public void SetInterface(IMessageBoxAdaptor message_box_adaptor, IGimmickEventSender gimmick_event_sender){
            messageBoxAdaptor = message_box_adaptor;
            gimmickEventSender = gimmick_event_sender;
        }

		/// <summary>
		/// エクストラモードを変更する
		/// </summary>
		public void ChangeExtraMode(GameDefine.EXTRA_MODE mode){
			extraMode = mode;

			// Entering STILL_VIEW forces the gimmick to be cancelable, whatever the inspector
			// value is.
			if(extraMode == GameDefine.EXTRA_MODE.STILL_VIEW){
				isCancelable = true;
			}
		}

		/// <summary>
		/// stillSwitchNumMax is the number of album variations; currentSwitchNum stays in
		/// 0..stillSwitchNumMax-1.
		/// </summary>
		private int stillSwitchNumMax;
		private int currentSwitchNum;

        /// <summary>
        /// エクストラギャラリーのスチル画像のパラメータを設定する
        /// </summary>
        public void SetExtraModeParameter(GameDefine.EXTRA_STILL_TYPE type, int switch_num_max){
			stillType = type;
			stillSwitchNumMax = switch_num_max;
			currentSwitchNum = 0;

			// 静止画切り替えタイプであれば先頭の画像を表示する
			if(type == GameDefine.EXTRA_STILL_TYPE.ALBUM){
				// D2 pads the index to two digits, so 0 becomes "Album00" and 12 becomes
				// "Album12"; this class's PlayStillAction does nothing, and a subclass resolves
				// the name.
				PlayStillAction(GameDefine.ACTOR.NONE, string.Format("Album{0:D2}", currentSwitchNum));
			}else{
				// Any other still type hides every search point that is not flagged for extra
				// mode.
				foreach(var point in searchPointList){
					if(!point.IsForExtraMode){
						point.gameObject.SetActive(false);
					}
				}
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public virtual void Initialize(int gimmick_param){
            // messageBoxAdaptor is used right after this, so SetInterface must have been called
            // first.
            Debug.Log(string.Format("ギミック:{0}:初期化:{1}:Is", gameObject.name, gimmick_param));

			// メッセージボックスタイプを設定
			messageBoxAdaptor.SetMessageBoxType(messageBoxType);

			// サーチポイントを初期化
			foreach(var point in searchPointList){
				// Clears the map-change and pre-operate hooks and sends scenario starts to
				// PlayScenario. Because PlayScenario is virtual, a subclass override receives
				// search point scenarios too.
				point.NotifyChangeMap = null;
				point.NotifyStartScenario = PlayScenario;
				point.CanPreOperateVariables = null;
				point.Initialize();
				point.UpdateSearchPoint(true);
			}

			// 背景をスクロール
			bgScrollCtrl.Initialize();

			
		}

		/// <summary>
		/// 有効化
		/// </summary>
		public virtual void SetActive(bool is_on){
			gameObject.SetActive(is_on);
		}
		
		/// <summary>
		/// 再生
		/// </summary>
		public virtual void Play(IWorldTimeLimit world_timelimit_interface){
		}


		/// <summary>
		/// 終了
		/// </summary>
		public virtual void Finish(){
			// タイムイベント演出をストップ
			StopAllCoroutines();
		}

		/// <summary>
		/// The base class never cancels anything; overrides add their own cleanup before calling
		/// this.
		/// </summary>
		public virtual bool DoCancel(){
            return false;
        }

        public virtual void PlayStillAction(GameDefine.ACTOR target, string animation_name){}
		public virtual void ChangeStill(string target, string animation_name){}

        public virtual void ChangeTimeLimitState(GameDefine.TIMELIMIT_STATE timelimit_state, float new_time){}

		#region サーチポイント

		/// <summary>
		/// サーチポイントの更新
		/// </summary>
		public void UpdateAllSearchPoint(){
			foreach(var point in searchPointList){
				point.UpdateSearchPoint(true);
			}
		}

		/// <summary>
		/// 指定したサーチポイントのみを更新
		/// </summary>
		public void UpdateTargetSearchPoint(string target_name){
			// Every point whose name matches exactly is refreshed, duplicates included; no match
			// refreshes nothing.
			var points = searchPointList.Where(x=>x.GetName().Equals(target_name));
			foreach(var point in points){
				point.UpdateSearchPoint(true);
			}
		}


		#endregion


		#region シナリオ

		/// <summary>
		/// シナリオを再生
		/// </summary>
		/// <param name="scenario_label">シナリオのラベル</param>
		/// <param name="is_force_play">強制再生フラグ</param>
		/// <param name="finish_callback">終了後のコールバック</param>
		protected virtual void PlayScenario(string scenario_label, bool is_force_play, Action finish_callback = null){
			// An inactive gimmick drops the request, and finish_callback is not invoked in that
			// case.
			if(!gameObject.activeInHierarchy){
				return;
			}

			gimmickEventSender.SendGimmickEvent(scenario_label, finish_callback);
		}

		#endregion

		#region 会話

		/// <summary>
		/// カーソルの有効無効の設定
		/// </summary>
		protected void SetCursorEnable(bool is_on){
			gimmickEventSender.SetCursorEnable(is_on);
		}

		/// <summary>
		/// カーソルの強制移動
		/// </summary>
		protected void ForceCursorMove(Vector2 target_pos){
			gimmickEventSender.ForceCursorMove(target_pos);
		}

		#endregion

        #region 静止画ギャラリー

        protected void AnimationChangeToPrev(){
            if(extraMode != GameDefine.EXTRA_MODE.STILL_VIEW){
                return;
            }
			// With fewer than two variations there is nothing to switch to.
			if(stillSwitchNumMax < 2){
				// 2以上でないと切り替えがあり得ない
				return;
			}

			// Wraps to the last entry: with a max of 3, index 0 steps to -1 and becomes 2.
			currentSwitchNum--;
            if(currentSwitchNum < 0){
                currentSwitchNum = stillSwitchNumMax-1;
            }

			PlayStillAction(GameDefine.ACTOR.NONE, string.Format("Album{0:D2}", currentSwitchNum));
        }

        protected void AnimationChangeToNext(){
            if(extraMode != GameDefine.EXTRA_MODE.STILL_VIEW){
                return;
            }
			if(stillSwitchNumMax < 2){
				// 2以上でないと切り替えがあり得ない
				return;
			}

			// Wraps to the first entry: with a max of 3, index 2 steps to 3 and becomes 0.
			currentSwitchNum++;
			// 静止画のバリエーション最大数を超えないように調整
			if(currentSwitchNum >= stillSwitchNumMax){
				currentSwitchNum = 0;
			}

			PlayStillAction(GameDefine.ACTOR.NONE, string.Format("Album{0:D2}", currentSwitchNum));
        }

        #endregion

		#region ポーズ
		/// <summary>
		/// Pause and Resume are empty hooks for subclasses to override.
		/// </summary>
		public virtual void Pause(){

		}

		public virtual void Resume(){

		}
		#endregion


		// 画面端に到達時の処理
		public virtual void NotifyReachScreenEdge(Vector2 dir){
			// 自身の背景をスクロール
			bgScrollCtrl.ProcScroll(dir);
		}

		// LボタンUpイベント処理
		public virtual void NotifyPushL(){
		}

		// RボタンUpイベント処理
		public virtual void NotifyPushR(){
		}
	}
}
