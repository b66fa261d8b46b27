#define __DEBUG__

using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.InputSystem;
#if __DEBUG__ || UNITY_EDITOR
using UnityEngine.Assertions;
#endif
using DG.Tweening;

using Cymemex.Framework;
using static Cymemex.Framework.InputSystemControls;

using static AppDefine;
using static Alriria.GameDefine;
using static Alriria.Helper;
using static Alriria.AdvDefine;
using static Alriria.AdvUtility;
using static Alriria.IGameCommunicator;
using static Alriria.ISearchCommunicator;

namespace Alriria {
	public class AdvManager : MonoBehaviour, ICancelable, Cymemex.Utils.IPosable, INovelEvent, IAdvCommunicator, IGimmickEventSender, IADVActions {
		private const float AUTO_PLAY_INTERVAL = 0.75f;


		[SerializeField]
		private Transform advUIRoot			= null;

		private IGameCommunicator	gameCommunicator		= null;
		private ISearchCommunicator	searchCommunicator		= null;
		private GimmickManager		gimmickMngr				= null;
		private PauseSystemController	pauseCtrl			= null;
		private AdvCameraController	advCamCtrl				= null;
		private MessageBoxOperator	messageBoxOperator		= null;
		private AdvPortraitController advPortraitCtrl		= null;
		private BackgroundController advBackgroundCtrl		= null;
		private TransitionController transitionCtrl			= null;
		private AdvItemBoxController advItemBoxCtrl			= null;
		private TelephoneScreenController telephoneScreenCtrl = null;

		private ScenarioPlayer scenarioPlayer		= null;
		private System.Action scenarioFinishedCallback = null;

		private Coroutine voiceLoadCoroutine	= null;
		private Coroutine waitingCoroutine		= null;
		private Coroutine autoPlayCoroutine		= null;
		private List<PlayingVoiceData> playingVoiceList = null;

		private ADVActions input;
		private bool isWaitInput	= false;
		private bool isPause		= false;
		private bool isSkipping     = false;
		private bool isAllowSkip	= false;
		private bool isRequestNextScenarioPlay = false;
		private bool isPlayScenarioLocked = false;
		private bool isGoToStaffroll = false;
		private GameDefine.EXTRA_MODE extraMode = GameDefine.EXTRA_MODE.NONE;

		private Queue<ReservedScenarioData> scenarioQueue = null;

		public bool IsScenarioPlaying { get { return this.scenarioPlayer.IsPlaying; } }

		public bool IsScenarioLoading { get { return this.scenarioPlayer.IsLoading; } }

		class ReservedScenarioData {
			public string scenarioLabel = null;
			public bool isCallFromGimmick = false;
			public System.Action finishCallback = null;
		}


		private void Awake() {
			this.input = new ADVActions( new Cymemex.Framework.InputSystemControls() );
			this.input.SetCallbacks(this);
			this.advCamCtrl = Camera.allCameras.First(x => x.GetComponent<AdvCameraController>() != null).GetComponent<AdvCameraController>();
			this.gimmickMngr = this.GetComponentInChildren<GimmickManager>();
            this.pauseCtrl = this.GetComponentInChildren<PauseSystemController>(true);
			this.messageBoxOperator = new MessageBoxOperator(this.advUIRoot);
			this.advPortraitCtrl = this.GetComponentInChildren<AdvPortraitController>();
			this.advBackgroundCtrl = this.GetComponentInChildren<BackgroundController>();
			this.transitionCtrl = this.GetComponentInChildren<TransitionController>();
			this.advItemBoxCtrl = this.GetComponentInChildren<AdvItemBoxController>();
			this.telephoneScreenCtrl = this.GetComponentInChildren<TelephoneScreenController>();
			this.scenarioPlayer = new ScenarioPlayer(this);
			this.playingVoiceList = new List<PlayingVoiceData>();
			this.scenarioQueue = new Queue<ReservedScenarioData>();
		}

		private void Update() {
			if(this.isRequestNextScenarioPlay) {
				this.isRequestNextScenarioPlay = false;
				this.scenarioPlayer.Play();
			}
		}

		private void OnDestroy() {
			this.input.Disable();
		}

		public void Initialize(IGameCommunicator game_communicator, ISearchCommunicator search_communicator) {
			Debug.Log("AdvManager::Initialize");
			this.gameCommunicator = game_communicator;
			this.searchCommunicator = search_communicator;

            this.pauseCtrl.Initialize();
			this.advCamCtrl.Initialize();
			this.advPortraitCtrl.Initialize();
			this.advItemBoxCtrl.Initialize();
            this.telephoneScreenCtrl.Initialize();
			this.messageBoxOperator.Initialize(Core.I.App.GetTextSpeed(-1));
			this.transitionCtrl.ResetAll();
			this.advBackgroundCtrl.ResetAll();
			this.gimmickMngr.Initialize(this.messageBoxOperator, this);
			this.playingVoiceList.Clear();
			this.isWaitInput = false;
			this.isPause = false;
			this.isPlayScenarioLocked = false;
			this.isAllowSkip = false;
			this.isGoToStaffroll = false;
			this.extraMode = GameDefine.EXTRA_MODE.NONE;
			this.messageBoxOperator.SetAutoMode(false);
			this.messageBoxOperator.SetCinematicMode(false);
			if(this.waitingCoroutine != null) {
				this.StopCoroutine(this.waitingCoroutine);
				this.waitingCoroutine = null;
			}
			if(this.autoPlayCoroutine != null) {
				this.StopCoroutine(this.autoPlayCoroutine);
				this.autoPlayCoroutine = null;
			}
		}

		public void ChangeExtraMode(GameDefine.EXTRA_MODE mode) {
			this.extraMode = mode;
			this.gimmickMngr.ChangeExtraMode(this.extraMode);
		}

		public bool IsItemUsable() {
			return !this.gimmickMngr.IsPlaying || this.gimmickMngr.IsItemUsable;
		}

		public void LockPlayScenario(bool is_on) {
			this.isPlayScenarioLocked = is_on;
			// ロック解除時にキューにデータが溜まってたら、先頭から再生
			if(!this.isPlayScenarioLocked && this.scenarioQueue.Any()) {
				this.PlayNextQueueScenario();
			}
		}

		public void PauseGimmick(bool is_pause) {
			if(is_pause) { this.gimmickMngr.Pause(); }
			else {this.gimmickMngr.Resume();}
		}

		public void OpenGimmickForExtraMode(int gimmick_id, int parameter, GameDefine.EXTRA_STILL_TYPE type, int switch_num_max) {
			this.gimmickMngr.OpenGimmick(gimmick_id, parameter, null);
			this.gimmickMngr.SetExtraModeParameter(type, switch_num_max);
		}

		private void PlayScenario(int scenario_id, ScenarioData scenario_data, int target_scenario_idx = -1) {
			this.scenarioPlayer.Begin(scenario_id, scenario_data, target_scenario_idx);
			this.isRequestNextScenarioPlay = true;
		}

		private void PlayScenarioFromQueue() {
			var param = this.scenarioQueue.Peek();
			// 操作可能なら停止させる
			if(param.isCallFromGimmick) {
				this.gameCommunicator.SetCursorOperatable(false);
			}
			this.input.Enable();
			this.isWaitInput = false;
			this.scenarioFinishedCallback = param.finishCallback;
			var scenario_data = Core.I.App.gameDataModel.GetScenarioData(param.scenarioLabel);
			this.PlayScenario(scenario_data.scenarioId, scenario_data.scenario);
		}

		// 先頭がギミック関連シナリオの場合を除去する
		private void RemoveGimmickScenarioFromQueue() {
			Debug.Log("ギミック関連シナリオ除去");
			while(this.scenarioQueue.Any() && this.scenarioQueue.Peek().isCallFromGimmick) {
				this.scenarioQueue.Dequeue();
			}
		}

		private void PlayNextQueueScenario() {
			// ギミック動作中でないなら、
			// ギミック内から呼ばれたデータは終了済なので飛ばす
			if(!this.gimmickMngr.IsPlaying) {
				this.RemoveGimmickScenarioFromQueue();
			}
			// キューにまだシナリオが溜まってれば先頭から再生
			if(this.scenarioQueue.Any()) {
				this.PlayScenarioFromQueue();
			}
		}

		private void SetUpVoice(List<int> voice_id_list, List<GameDefine.ACTOR> voice_actor_list, bool need_lipsync) {
			Debug.Log($"ボイスセットアップ開始: {voice_id_list.Count} / {voice_actor_list.Count} / {this.playingVoiceList.Count}");

			// ロードパスの配列を作成
			var load_path = voice_id_list.Select(x => $"{x}").ToArray();
			for(var loop = 0; loop < voice_id_list.Count; loop++) {
				this.playingVoiceList.Add(new PlayingVoiceData() {
					voiceId = voice_id_list[loop],
					actor = voice_actor_list[loop],
					trackIdx = -1
				});
			}

			Debug.Log("ボイスロード開始");
			this.voiceLoadCoroutine = StartCoroutine(Core.I.App.LoadVoice(()=> {
				this.voiceLoadCoroutine = null;
				for(var loop = 0; loop < this.playingVoiceList.Count; loop++) {
					if(this.playingVoiceList[loop].voiceId > -1) {
						this.playingVoiceList[loop].trackIdx = Core.I.App.PlayVoice(this.playingVoiceList[loop].voiceId, this.playingVoiceList[loop].actor, this.OnFinishPlayVoice);
						Debug.Log($"ボイス再生 [{this.playingVoiceList[loop].actor} : {this.playingVoiceList[loop].voiceId} : {this.playingVoiceList[loop].trackIdx}]");
						// リップモーション
						if(need_lipsync) {
							if(!this.advPortraitCtrl.SetLipMotion(this.playingVoiceList[loop].actor, true, this.playingVoiceList[loop].trackIdx)) {
								this.telephoneScreenCtrl.SetLipMotion(this.playingVoiceList[loop].actor, true, this.playingVoiceList[loop].trackIdx);
							}
						}
					}
				}
			}, load_path));
		}

		// 再生中のボイスを停止する.
		private void StopPlayingVoice() {
			// ボイスが鳴っていたら停止する.
			if(playingVoiceList.Count > 0) {
				// ロード中の場合はキャンセル.
				if(this.voiceLoadCoroutine != null) {
					StopCoroutine(voiceLoadCoroutine);
					this.voiceLoadCoroutine = null;
					Debug.Log("ボイスロードをキャンセルしました.");
				}
				foreach(var data in playingVoiceList) {
					if(data.trackIdx > -1) {
						// ボイス停止.
						Core.I.App.StopVoice(data.trackIdx);
						// リップモーションオフ.
						if(!advPortraitCtrl.SetLipMotion(data.actor, false, -1)) {
							this.telephoneScreenCtrl.SetLipMotion(data.actor, false, -1);
						}
						Debug.Log($"ボイス [{data.actor} : {data.voiceId} : {data.trackIdx}] を停止しました.");
					}
				}
				this.playingVoiceList.Clear();
			}
		}

		private IEnumerator ProcWaitCommand(float duration, System.Action complete_callback) {
			Debug.Log($"ADV [待機]: {duration}");
			var remaining_time = duration;
			while(remaining_time >= 0f) {
				yield return null;
				if(this.isPause == false) { remaining_time -= Time.deltaTime; }
			}
			this.waitingCoroutine = null;
			complete_callback?.Invoke();
		}

		private IEnumerator WaitAutoPlayInterval() {
			Debug.Log("WaitAutoPlayInterval(): wait voice");
			yield return new WaitWhile(() => {
				return this.playingVoiceList.Count > 0;
			});
			Debug.Log("WaitAutoPlayInterval(): wait resume");
			yield return new WaitWhile(() => {
				return this.isPause;
			});
			Debug.Log("WaitAutoPlayInterval(): wait interval");
			yield return new WaitForSeconds(AUTO_PLAY_INTERVAL);

			// シネマモードの場合のみ、クリック音を流さない
			if(!this.messageBoxOperator.IsCinematicMode) {
				Core.I.Sound.PlaySe("SE_005");
			}

			Debug.Log("WaitAutoPlayInterval(): finish");
			this.isRequestNextScenarioPlay = true;
			this.autoPlayCoroutine = null;
		}

		private void SetAllowSkip(bool is_on) {
			// 再生中のシナリオが既読かどうかを考慮
			if(Core.I.App.gameData.IsReadScenario(this.scenarioPlayer.CurrentScenarioId, this.scenarioPlayer.GetScenarioTextCount())) {
				this.isAllowSkip = is_on;
				this.messageBoxOperator.SetAllowSkip(this.isAllowSkip);
			}
		}

		private Vector3 OnRequestTaklerPosition() {
			return this.advPortraitCtrl.GetTargetActorPosition(this.messageBoxOperator.CurrentTalker);
		}

		#region Voice Event

		private void OnFinishPlayVoice(int finished_voice_id) {
			var data = this.playingVoiceList.FirstOrDefault(x => x.voiceId == finished_voice_id);
			if (data != null) {
				// リップモーションオフ.
				if(!advPortraitCtrl.SetLipMotion(data.actor, false, -1)) {
					this.telephoneScreenCtrl.SetLipMotion(data.actor, false, -1);
				}
				this.playingVoiceList.Remove(data);
			}
		}
		#endregion

		#region Message Event

		private void OnFinishDisplayMessage() {
			// シナリオスキップモード中はそのままシナリオ再開
			if(this.isSkipping) {
				this.isWaitInput = false;
				this.isRequestNextScenarioPlay = true;
				return;
			} else if(this.messageBoxOperator.IsAutoPlayMode || this.messageBoxOperator.IsCinematicMode) {
				this.autoPlayCoroutine = StartCoroutine(this.WaitAutoPlayInterval());
			}

			Debug.Log("AdvManager::OnFinishDisplayMessage()");
		}

		#endregion

		#region Gimmick Event

		private void OnPlayScenarioFromGimmick(string scenario_name, System.Action finish_callback) {
			Debug.Log($"ギミックからシナリオが呼ばれました: {scenario_name}");
			Debug.Log($"シナリオ終了時コールバック退避");
			var pre_callback = this.scenarioFinishedCallback;
			this.gameCommunicator.GetWorldTimeLimitInterface()?.PauseWorldTimeLimit(true);
			this.gimmickMngr.Pause();
			this.PlayScenario(scenario_name, true, ()=> {
				this.gameCommunicator.ResetUseItem();
				Debug.Log($"シナリオ終了時コールバック{(finish_callback != null ? "開始" : "スキップ")}");
				finish_callback?.Invoke();	// ギミックスクリプトによるプロパティ再取得をさせたい
				Debug.Log($"ギミック動作状況: {this.gimmickMngr.IsPlaying}");
				this.gameCommunicator.SetCursorOperatable(this.gimmickMngr.IsPlaying);
				Debug.Log($"シナリオ終了時コールバックレストア [ {(this.scenarioFinishedCallback == pre_callback ? "Same" : "Other")} ]");
				this.scenarioFinishedCallback = pre_callback;
				this.gameCommunicator.GetWorldTimeLimitInterface()?.PauseWorldTimeLimit(false);
				if(this.gimmickMngr.IsPlaying) {
					this.gimmickMngr.Resume();
				} else {
					this.scenarioFinishedCallback?.Invoke();
				}
			});
		}
		#endregion

		#region Command Controll
		private IEnumerator ProcScenaripSkip() {
			Debug.Log("シナリオスキップ開始");
			this.StopPlayingVoice();
			// 暗転演出
			yield return Core.I.TransitionIn(false);
			Core.I.SetTransitionExclusiveMode(true);
			// カーソルを表示でスキップすると弾かれるのでここで消す
			yield return null;
			if(this.isWaitInput) {
				this.isWaitInput = false;
				this.messageBoxOperator.ShowAllMessage();
				this.isRequestNextScenarioPlay = true;
			}
			// シナリオスキップ開始
			this.scenarioPlayer.SetSkipMode(true);
			while(this.scenarioPlayer.IsPlaying) {
				yield return null;
			}
			// シナリオスキップ強制終了
			this.scenarioPlayer.SetSkipMode(false);
			// スタッフロールへ強制移動した場合はトランジション開始を待たない
			Core.I.SetTransitionExclusiveMode(false);
			if(!this.isGoToStaffroll || this.extraMode == GameDefine.EXTRA_MODE.ENDING_VIEW) {
				yield return Core.I.TransitionOut(false);
			}
			this.isSkipping = false;
			Debug.Log("シナリオスキップ完了");
		}
		#endregion

		#region ICancelable Implements
		public void Pause() {
			if(this.isPause) { return; }

			this.isPause = true;
			this.gimmickMngr.Pause();
			this.advPortraitCtrl.Pause();
			this.messageBoxOperator.Pause();
			this.telephoneScreenCtrl.Pause();

			// InputSystemの再生を止める
			this.input.Disable();
			Core.I.Sound.PauseVoice();
		}

		public void Resume() {
			if(!this.isPause) { return; }

			this.isPause = false;
			this.gimmickMngr.Resume();
			this.advPortraitCtrl.Resume();
			this.messageBoxOperator.Resume();
			this.telephoneScreenCtrl.Pause();
			// InputSystemの再生を再開する
			this.input.Enable();
			Core.I.Sound.ResumeVoice();
		}

		public void DoCancel() {
			if(this.scenarioPlayer.IsPlaying) { return; }
			if(Core.I.App.IsUseItem) {
				Core.I.App.ResetUseItem();
				return;
			}
			if(this.gimmickMngr.IsCancelable) {
				if(this.gimmickMngr.DoCancel()) {
					// ギミック内でキャンセル処理をしてたら
					Debug.Log($"ギミック内処理のキャンセルのみを実行しました。");
				} else {
					var cancel_scenario = this.gimmickMngr.GetCancelScenario();
					Debug.Log($"ギミックをキャンセルします: キャンセルシナリオ = {cancel_scenario}");
					// シナリオキューに残っているギミック内で操作されたシナリオをキャンセルする
					// （開幕すぐキャンセルをした場合の為に）
					this.RemoveGimmickScenarioFromQueue();
					// ギミック専用シナリオが別途指定されていなかった場合はギミック終了処理
					// エクストラシーンからの呼び出し時もギミック終了処理
					if(string.IsNullOrEmpty(cancel_scenario) || this.extraMode == GameDefine.EXTRA_MODE.STILL_VIEW) {
						this.gameCommunicator.FinishCursorMode();
						this.gimmickMngr.CloseGimmick(null);
						if(this.extraMode == GameDefine.EXTRA_MODE.STILL_VIEW) {
							this.gameCommunicator.StartGameOver(GameDefine.GAMEOVER_EFFECT.BLACK, null);
						} else {
							this.searchCommunicator?.AllowCharaOperatable();
							this.searchCommunicator?.AllowEnemyProccess();
						}

					} else {
						this.OnPlayScenarioFromGimmick(cancel_scenario, null);
					}
				}
			}
		}
		#endregion

		#region IGimmickEventSender Implements
		public void SendGimmickEvent(string scenario_label, System.Action finished_callback) {
			this.OnPlayScenarioFromGimmick(scenario_label, finished_callback);
		}
		#endregion

		#region IAdvEvent Event
		private void OnNotifyChangeCursorOperation(bool is_on) {
			this.gameCommunicator.SetCursorOperatable(is_on);
		}

		#endregion

		#region IAdvCommunicator Implements
		public void SetCursorEnable(bool is_on) {
			if(is_on) { this.gimmickMngr.ShowFooter(); }
			else {
				Core.I.HideFooter();
				this.gameCommunicator.ResetUseItem();
			}
			this.gameCommunicator.SetCursorOperatable(is_on);
		}

		public void ForceCursorMove(Vector2 target_pos) {
			this.gameCommunicator.ForceCursorMove(target_pos);
		}

		public void PlayScenario(string scenario_name, bool is_from_gimmick, System.Action finish_callback) {
			// 空っぽだった場合はキュー経由ではなく即時実行
			var is_no_queue = !this.scenarioQueue.Any();
			this.scenarioQueue.Enqueue(new ReservedScenarioData() {scenarioLabel = scenario_name, isCallFromGimmick = is_from_gimmick, finishCallback = finish_callback});
			if(is_no_queue && !this.isPlayScenarioLocked) {
				this.PlayScenarioFromQueue();
			}
		}

		public bool IsComplete() {
			return !this.IsScenarioPlaying && !this.gimmickMngr.IsPlaying;
		}

		public bool IsGotoStaffRoll() {
			return this.isGoToStaffroll;
		}
		#endregion

		#region Command

		public void ChangeMode(ChangeMode command) {
			this.messageBoxOperator.ChangeNovelMode(command.NovelMode);
			this.messageBoxOperator.SetTelephoneUiVisible(command.NovelMode == GameDefine.NOVEL_MODE.TELEPHONE);
			this.telephoneScreenCtrl.SetEnable(command.NovelMode == GameDefine.NOVEL_MODE.TELEPHONE);
		}

		public void EnableChatBox(EnablChatBox command) {
			this.messageBoxOperator.SetChatBoxEnable(command.IsOn);
		}

		public void ShowItem(ShowItem command) {
			this.advItemBoxCtrl.ShowItem(command.ItemLabel, command.Duration, this.isSkipping, () => {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void HideItem(HideItem command) {
			this.advItemBoxCtrl.HideItem(this.isSkipping ? 0f : command.Duration, () => {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void ShowBg(ShowBg command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advBackgroundCtrl.ShowBackGround(command.BgId, command.TransitionId, this.isSkipping ? 0f : command.Duration, () => {
					this.isRequestNextScenarioPlay = true;
				});
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.ShowBackGround(command.BgId, command.TransitionId, this.isSkipping ? 0f : command.Duration, () => {
					this.isRequestNextScenarioPlay = true;
				});
			}
		}

		public void HideBg(HideBg command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advBackgroundCtrl.HideBackGround(command.TransitionId, this.isSkipping ? 0f : command.Duration, () => {
					this.isRequestNextScenarioPlay = true;
				});
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.HideBackGround(command.TransitionId, this.isSkipping ? 0f : command.Duration, () => {
					this.isRequestNextScenarioPlay = true;
				});
			}
		}

		public void ShakeBg(ShakeBg command) {
			this.advBackgroundCtrl.PlayShake(command.IsOn, this.isSkipping ? 0f : command.Duration);
		}

		public void ShowChara(ShowChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.Show(command.Actor, command.Offset, this.isSkipping ? 0f : command.Duration);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.ShowChara(command.Actor, command.Offset, this.isSkipping ? 0f : command.Duration);
			}
		}

		public void HideChara(HideChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.Hide(command.Actor, this.isSkipping ? 0f : command.Duration);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.HideChara(command.Actor, this.isSkipping ? 0f : command.Duration);
			}
		}

		public void FacialChara(FacialChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.ChangeFacial(command.Actor, command.FaceLabel, command.ShoeType, command.IsTear, command.IsSweat);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.ChangeFacial(command.Actor, command.FaceLabel, command.ShoeType, command.IsTear, command.IsSweat);
			}
		}

		public void MoveChara(MoveChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.Move(command.Actor, command.Offset, this.isSkipping ? 0f : command.Duration);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.MoveChara(command.Actor, command.Offset, this.isSkipping ? 0f : command.Duration);
			}
		}

		public void ScaleChara(ScaleChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.Scale(command.Actor, command.ScaleRate, this.isSkipping ? 0f : command.Duration);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.ScaleChara(command.Actor, command.ScaleRate, this.isSkipping ? 0f : command.Duration);
			}
		}

		public void ActionChara(ActionChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.Action(command.Actor, command.ActionName);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.ActionChara(command.Actor, command.ActionName);
			}
		}

		public void ColoredChara(ColoredChara command) {
			if(command.Target == GameDefine.IMAGE_TARGET.MAIN) {
				this.advPortraitCtrl.ChangeColor(command.Actor, command.Color);
			} else if(command.Target == GameDefine.IMAGE_TARGET.TELEPHONE) {
				this.telephoneScreenCtrl.ChangeColor(command.Actor, command.Color);
			}
		}

		public void SetMessageName(SetName command) {
			this.messageBoxOperator.ChangeTakler(command.NeedleTarget);
			this.messageBoxOperator.SetName(command.Name);
		}

		public void SetMessageWindow(SetWindow command) {
			StartCoroutine(this.messageBoxOperator.ChangeVisible(command.IsVisible, this.isSkipping ? 0f : command.Duration, () => {
				this.isRequestNextScenarioPlay = true;
			}));
		}

		public void PlayMessage(SetText command) {
			// シナリオスキップ時は及ばず
			// シナリオ確認モード中はボイス再生/リップモーションを行わないのみにし、すぐ次のメッセージ再生に状態推移
			if((this.isSkipping == true && this.isWaitInput == false) || this.extraMode == GameDefine.EXTRA_MODE.STILL_VIEW) {
				this.isRequestNextScenarioPlay = true;
			} else {
				var is_read = Core.I.App.IsRead(this.scenarioPlayer.CurrentScenarioId, command.DataIdx, this.extraMode != GameDefine.EXTRA_MODE.NONE);
				if(this.messageBoxOperator.NovelMode == GameDefine.NOVEL_MODE.TALK) {
					this.advPortraitCtrl.Focus(this.messageBoxOperator.CurrentTalker);
				}
				StartCoroutine(this.messageBoxOperator.PlayMessage(is_read, command.Text, this.OnRequestTaklerPosition, ()=> {
					Debug.Log($"AdvManager::PlayMessage(): メッセージボックス表示完了: skip now = {this.isSkipping}");
					this.isWaitInput = true;
					// ボイスを鳴らすことで次の指示でキー入力を検査し、待機に状態推移
					this.SetUpVoice(command.VoiceIdList, command.MouthTargetList, command.IsNeedLipsync);
				}, this.OnFinishDisplayMessage));
			}
		}

		public void SetChatMessage(SetChat command) {
			this.messageBoxOperator.SetChat(command.Name, command.Text);
		}

		public void WaitTime(SetWait command) {
			// 前回の待機を止める
			if(this.waitingCoroutine != null) {
				StopCoroutine(this.waitingCoroutine);
				this.waitingCoroutine = null;
			}
			// スキップ中は強制で待機時間を飛ばす
			if(this.isSkipping) {
				this.isRequestNextScenarioPlay = true;
			} else {
				this.waitingCoroutine = StartCoroutine(this.ProcWaitCommand(command.WaitTime, ()=> {
					this.isRequestNextScenarioPlay = true;
				}));
			}
		}

		public void PlayVibration(PlayShake command) {
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.CHARA) > 0) {
				this.advPortraitCtrl.Shake(command.Target, true, this.isSkipping ? 0f : command.Duration);
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.WINDOW) > 0) {
				this.messageBoxOperator.Shake(command.Target, true, this.isSkipping ? 0f : command.Duration);
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.BG) > 0) {
				this.advBackgroundCtrl.PlayVibration(this.isSkipping ? 0f : command.Duration);
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.GIMMICK) > 0) {
				this.gimmickMngr.PlayVibration(this.isSkipping ? 0f : command.Duration);
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.MAP) > 0) {
				this.searchCommunicator.PlayMapVibration(this.isSkipping ? 0f : command.Duration);
			}
		}

		public void StopVibration(StopShake command) {
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.CHARA) > 0) {
				this.advPortraitCtrl.Shake(command.Target, false, 0f);
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.WINDOW) > 0) {
				this.messageBoxOperator.Shake(command.Target, false, 0f);
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.BG) > 0) {
				this.advBackgroundCtrl.StopVibration();
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.GIMMICK) > 0) {
				this.gimmickMngr.StopVibration();
			}
			if((command.ShakeTarget & GameDefine.SHAKE_TARGET.MAP) > 0) {
				this.searchCommunicator.StopMapVibration();
			}
		}

		public void PlayScreenEff(PlayScreenEff command) {
			switch(command.ScreenEffType) {
				case GameDefine.SCREEN_EFF.SEPIA:
					this.advCamCtrl.ChangeSepiaEffect(true, this.isSkipping ? 0f : command.Duration, ()=> {
						this.isRequestNextScenarioPlay = true;
					});
					break;
				case GameDefine.SCREEN_EFF.VIGNETTE:
					this.advCamCtrl.ChangeVignetteEffect(true, command.EffColor, this.isSkipping ? 0f : command.Duration, ()=> {
						this.isRequestNextScenarioPlay = true;
					});
					break;
				case GameDefine.SCREEN_EFF.CENTRAL_LINE:
					this.advCamCtrl.ChangeCentralLineEffect(true, command.EffColor, this.isSkipping ? 0f : command.Duration, ()=> {
						this.isRequestNextScenarioPlay = true;
					});
					break;
				case GameDefine.SCREEN_EFF.RECORDING:
					this.messageBoxOperator.SetRecordingUiVisible(true);
					this.isRequestNextScenarioPlay = true;
					break;
			}
		}

		public void ChangeTelevisionEff(TelevisionEff command) {
			this.advCamCtrl.ChangeTelevisionEffect(command.IsActive, command.RgbNoise, command.RgbNoiseDuration, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void ChangeChromaticEff(ChromaticEff command) {
			this.advCamCtrl.ChangeChromaticEffect(command.Strength, this.isSkipping ? 0f : command.Duration, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void ChangeSaturationEff(SaturationEff command) {
			this.advCamCtrl.ChangeSaturationEffect(command.Rate, this.isSkipping ? 0f : command.Duration, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void ChangeCameraShakeEff(CameraShakeEff command) {
			this.advCamCtrl.ChangeCameraShakeEffect(command.Rate, this.isSkipping ? 0f : command.Duration, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void StopScreenEff(StopScreenEff command) {
			this.advCamCtrl.StopAllEffect(this.isSkipping ? 0f : command.Duration, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
			this.messageBoxOperator.SetRecordingUiVisible(false);
		}

		public void PlayTransitionIn(PlayTransitionIn command) {
			this.transitionCtrl.TransitionIn(command.TransitionId, command.EffColor, this.isSkipping ? 0f : command.Duration, () => {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void PlayTransitionOut(PlayTransitionOut command) {
			this.transitionCtrl.TransitionOut(command.TransitionId, command.EffColor, this.isSkipping ? 0f : command.Duration, () => {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void UpdateSearchPoint(UpdateSearchPoint command) {
			// ギミック動作中の場合もシーン内の移動可能ポイント状態・描画状態をそれぞれが更新する必要があるので、
			// ギミックに対しても状態を通知するようにする
			if(command.IsAllTarget) {
				this.searchCommunicator?.UpdateAllSearchPoint();
				if(this.gimmickMngr.IsPlaying) { this.gimmickMngr.UpdateAllSearchPoint(); }
			} else {
				this.searchCommunicator?.UpdateSearchPoint(command.TargetName);
				if(this.gimmickMngr.IsPlaying) { this.gimmickMngr.UpdateTargetSearchPoint(command.TargetName); }
			}
		}

		public void MovePlace(MovePlace command) {
			this.searchCommunicator?.MovePlace(command.MapName, command.AppearPointName, command.IsLeft, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}
		public void SetCameraMoveLimit(CameraMoveLimit command) {
			this.searchCommunicator?.SetCameraMoveLimit(command.IsOn);
		}

		public void MoveCamera(MoveCamera command) {
			this.searchCommunicator?.MoveCamera(command.TargetPosition, this.isSkipping ? 0f : command.Duration,  () => {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void FocusCamera(FocusCamera command) {
			this.searchCommunicator?.FocusCamera(command.TargetType, command.TargetName, this.isSkipping ? 0f : command.Duration,  () => {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void ZoomCamera(ZoomCamera command) {
			this.searchCommunicator?.ZoomCamera(command.ZoomRate, this.isSkipping ? 0f : command.Duration, null);
		}

		public void SetBlur(EnableBlur command) {
			this.searchCommunicator?.SetBlur(command.IsEnable, this.isSkipping ? 0f : command.Duration);
		}

		public void AppearSearchChara(AppearSearchChara command) {
			this.searchCommunicator?.AppearChara(command.Target, command.AppearPointName, command.MotionName, command.IsOperatable, command.OffsetX, command.CharaType, command.Direction,()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void DeleteSearchChara(DeleteSearchChara command) {
			this.searchCommunicator?.DeleteChara(command.Target, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void MoveSearchChara(MoveSearchChara command) {
			this.searchCommunicator?.MoveChara(command.Target, command.PosX, command.MotionName, this.isSkipping ? 0f : command.Duration, null);
		}

		public void ActionSearchChara(ActionSearchChara command) {
			this.searchCommunicator?.ActionChara(command.Target, command.MotionName, command.Direction);
		}

		public void FacialSearchChara(FacialSearchChara command) {
			this.searchCommunicator?.FacialChara(command.Target, command.EyePoseName, command.LipPoseName);
		}

		public void ChangeSearchCharaLight(LightSearchChara command) {
			this.searchCommunicator?.ChangeSearchCharaLight(command.Target, command.IsOn, command.LightAngle);
		}

		public void SetSearchCharaRunAwayMode(RunAwaySearchChara command) {
			this.searchCommunicator?.SetCharaRunAwayMode(command.IsOn);
		}

		public void JoinSearchChara(JoinSearchChara command) {
			this.searchCommunicator?.JoinSearchChara(command.Actor, command.IsJoin, command.IsImmediatePlayable);
		}

		public void ActionEnemyChara(ActionEnemyChara command) {
			this.searchCommunicator?.ActionEnemyChara(command.Action);
		}

		public void OpenEventStill(OpenStill command) {
			// エクストラシーン中の再生時は何もしない。
			if(this.extraMode != GameDefine.EXTRA_MODE.NONE) { return; }
			Core.I.App.gameData.OpenEventStill(command.StillId);
			Core.I.SaveData(false);
		}

		public void OpenEnding(OpenEnding command) {
			// エクストラシーン中の再生時は何もしない。
			if(this.extraMode != GameDefine.EXTRA_MODE.NONE) { return; }
			Core.I.App.gameData.OpenEnding(command.EndingId);
			Core.I.SaveData(false);
		}

		public void ChangeScene(ChangeScene command) {
		}

		public void OpenGimmick(OpenGimmick command) {
			this.gimmickMngr.OpenGimmick(command.GimmickId, command.Parameter, ()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void StartGimmick(StartGimmick command) {
			this.gameCommunicator.StartCursorMode(this.gimmickMngr.IsLightEnable, false, this, this.gimmickMngr);
			this.gimmickMngr.StartGimmick(this.gameCommunicator.GetWorldTimeLimitInterface());
		}

		public void CloseGimmick(CloseGimmick command) {
			this.RemoveGimmickScenarioFromQueue();
			this.gameCommunicator.FinishCursorMode();
			this.gimmickMngr.CloseGimmick(()=> {
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void StillAction(StillAction command) {
			this.gimmickMngr.PlayStillAction(command.TargetActor, command.AnimationName);
		}

		public void StillChange(StillChange command) {
			this.gimmickMngr.ChangeStill(command.Target, command.AnimationName);
		}

		public void ChangeTimeLimitState(ChangeTimeLimitState command) {
			this.gimmickMngr.ChangeTimeLimitState(command.State, command.NewTime);
		}

		public void NotifyFinishScenario(GameDefine.NOVEL_FINISH_TYPE finish_type) {
			// InputSystemの再生を止める
			this.input.Disable();
			this.SetAllowSkip(false);
			// シナリオ終了時のイベントなので下記コルーチン内の再生ステート切り替えより先に
			// End -> Eventまで推移
			StartCoroutine(this.ProcFinishScenario());
		}

		private IEnumerator ProcFinishScenario() {
			Debug.Log("InputSystem 更新待機");
			yield return null;
			Debug.Log("シナリオモード終了処理開始");
			this.scenarioPlayer.End();
			this.advBackgroundCtrl.ResetAll();
			this.advPortraitCtrl.RestAll();
			// シネマ・カバー・透過暗転の除去
			var is_transition_outed = false;
			this.transitionCtrl.TransitionOut(0f, ()=> { is_transition_outed = true; });
			yield return new WaitUntil(() => { return is_transition_outed; });
			// 必要であれば操作系も
			this.searchCommunicator?.SetBlur(false, 0f);
			this.telephoneScreenCtrl.SetEnable(false);
			this.messageBoxOperator.SetTelephoneUiVisible(false);
			this.messageBoxOperator.SetCinematicMode(false);
			Debug.Log("メッセージボックスを閉じる");
			// エクストラシーンモードの場合は、
			// ギミックを起動中のシナリオは終了させず、Activeをハイドするだけ
			if(this.extraMode == GameDefine.EXTRA_MODE.ENDING_VIEW) {
				// エクストラ中はキューに溜まったシナリオ再生を実行させず
				// 現在再生中のシナリオ終了を見届けてから、最新の予約再生中シナリオの終了処理を渡す
				this.scenarioQueue.Clear();
				yield return this.messageBoxOperator.Finish(this.gimmickMngr.IsPlaying ? null : this.scenarioFinishedCallback);
			} else {
				yield return this.messageBoxOperator.Finish(this.scenarioFinishedCallback);
			}
			if(this.scenarioQueue.Any()) {
				// 処理が終わったシナリオデータを除去
				this.scenarioQueue.Dequeue();
				this.PlayNextQueueScenario();
			}
			Debug.Log("シナリオモード終了完了");
		}

		public void ChangeScenario(ChangeScenario command) {
			var scenario_data = Core.I.App.gameDataModel.GetScenarioData(command.ScenarioId);
			this.PlayScenario(command.ScenarioId, scenario_data.scenario);
		}

		public void OpenAchievement(OpenAchievement command) {
			// エクストラシーン中の再生時は何もしない。
			if(this.extraMode != GameDefine.EXTRA_MODE.NONE) { return; }
			Cymemex.Framework.SteamManager.Instance.OpenAchievement(command.AchievementId);
		}

		public void SetCinematicMode(CinematicMode command) {
			this.messageBoxOperator.SetCinematicMode(command.IsOn);
		}

		public void GameOver(GameOver command) {
			this.gameCommunicator.StartGameOver(command.EffType, null);
		}

		public void OpenSaveMode(OpenSaveMode command) {
			this.isWaitInput = false;
			this.gameCommunicator.OpenSaveMode(()=> {
				this.isWaitInput = true;
				this.isRequestNextScenarioPlay = true;
			});
		}

		public void GotoStaffRoll(StaffRoll command) {
			this.isGoToStaffroll = true;
			this.gameCommunicator.GotoStaffRoll(command.EndType);
		}

		public void IsAdultMode(IsAdultMode command) {
		}

		public void JudgeOperationChara(JudgeOperateChara command) {
			// 指定したターゲットが現在の操作キャラかチェックし、指定のタイミングへ強制ジャンプ
			if(searchCommunicator.IsCurrentOperatingChara(command.Actor)) {
				scenarioPlayer.ChangeCurrentIdx(command.JumpTargetIdx);
			}
			this.isRequestNextScenarioPlay = true;
		}

		public void SetAllowSkip(AllowSkip command) {
			this.SetAllowSkip(command.IsOn);
		}

		public void LoadSound(SoundType sound_type, string sound_name, System.Action complete_callback) {
			if(sound_type == SoundType.Bgm) {
				StartCoroutine(Core.I.App.LoadBgm(complete_callback, sound_name));
			} else if(sound_type == SoundType.Environment) {
				StartCoroutine(Core.I.App.LoadEnvironment(complete_callback, sound_name));
			} else if(sound_type == SoundType.Voice) {
				StartCoroutine(Core.I.App.LoadVoice(complete_callback, sound_name));
			}
		}

		#endregion

		#region Action Event
		public void OnSubmit(InputAction.CallbackContext context) {
			if(context.started && this.isWaitInput) {
				// シネマモードの場合はクリック音を流さず、次へは進めず無視する
				if(this.messageBoxOperator.IsCinematicMode) {
					Debug.Log("シネマモード中の為入力を無視します。");
					return;
				} else if(this.messageBoxOperator.IsAutoPlayMode) {
					Debug.Log("ユーザー入力により自動実行を解除します。");
					this.messageBoxOperator.SetAutoMode(false);
					// 指定したインターバル後に進む途中
					if(this.autoPlayCoroutine != null) {
						this.StopCoroutine(this.autoPlayCoroutine);
						this.autoPlayCoroutine = null;
					}
					// 他の入力は無視し、待機も解除しない
					return;
				}

				this.isWaitInput = false;
				if(this.messageBoxOperator.IsMessageDisplaying) {
					Debug.Log("AdvManager::OnSubmit( メッセージ全表示 )");
					this.messageBoxOperator.ShowAllMessage();
					this.isWaitInput = true;
				} else {
					Debug.Log("AdvManager::OnSubmit( 次のシナリオへ )");
					Core.I.Sound.PlaySe("SE_005");
					this.StopPlayingVoice();
					this.isRequestNextScenarioPlay = true;
				}
			}
		}

		public void OnSkip(InputAction.CallbackContext context){
			if(context.started && this.isAllowSkip) {
				this.input.Disable();
				this.messageBoxOperator.SetAllowSkip(false);
				Time.timeScale = 0f;
				this.messageBoxOperator.Pause();
				Core.I.Sound.PauseAll();
				this.pauseCtrl.Open((is_submitted) => {
					this.pauseCtrl.Close(()=> {
						Core.I.Sound.ResumeAll();
						this.messageBoxOperator.Resume();
						Time.timeScale = 1f;
						// YESだった場合はシナリオスキップ
						if(is_submitted) {
							this.isSkipping = true;
							this.messageBoxOperator.SetAutoMode(false);
							if(this.autoPlayCoroutine != null) {
								this.StopCoroutine(this.autoPlayCoroutine);
								this.autoPlayCoroutine = null;
							}
							StartCoroutine(this.ProcScenaripSkip());
						} else {
							this.messageBoxOperator.SetAllowSkip(true);
							this.input.Enable();
						}
					});
				});
			}
		}

		public void OnAuto(InputAction.CallbackContext context){
			if(context.started) {
				this.messageBoxOperator.SetAutoMode(!this.messageBoxOperator.IsAutoPlayMode);
				// シネマモード中の場合はクリック音自動送り中からのイベント再生が起動するので何もしない
				if(!this.messageBoxOperator.IsCinematicMode) {
					if(this.messageBoxOperator.IsAutoPlayMode && this.isWaitInput && this.messageBoxOperator.IsMessageDisplaying == false) {
						this.autoPlayCoroutine = StartCoroutine(this.WaitAutoPlayInterval());
					}
					// OFFに切り替え時は自動制御中の場合は停止する
					if(!this.messageBoxOperator.IsAutoPlayMode && this.autoPlayCoroutine != null) {
						StopCoroutine(this.autoPlayCoroutine);
						this.autoPlayCoroutine = null;
					}
				}
				Debug.Log($"** 自動再生 {(this.messageBoxOperator.IsAutoPlayMode ? "開始": "停止")}");
			}
		}
		#endregion
	}
}
