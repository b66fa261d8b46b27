using UnityEngine;

namespace Alriria
{
	/// <summary>
	/// 敵キャラクター動作制御 
	/// </summary>
	public class EnemyCharaMotionController : BaseCharaMotionController
	{
		/// <summary>
		/// Animation state labels passed to ChangeCurrentMotionAnimation; Wait, Walk and Run all
		/// cross-fade over 0.25 seconds.
		/// </summary>
		readonly string WAIT_ANIMATION_LABEL = "Wait";
		readonly string WALK_ANIMATION_LABEL = "Walk";
		readonly string RUN_ANIMATION_LABEL = "Chase";
		

		// ワンショットアニメーションの終了コールバック情報
		private AnimationFinishActionData oneShotAnimationCallback;

		/// <summary>
		/// [message] Awake
		/// </summary>
		protected override void Awake()
		{
			// ワンショットアニメーション終了用コールバック情報を保管するクラスの初期化
			oneShotAnimationCallback = new AnimationFinishActionData();

			// 基本処理
			base.Awake();
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			// ワンショットアニメーションのコールバック情報をクリア
			oneShotAnimationCallback.Clear();

			// 基本処理
			base.Initialize();
		}

		/// <summary>
		/// アニメーション変更
		/// </summary>
		/// <param name="layer_id"></param>
		/// <param name="animation_name"></param>
		/// <param name="cross_fade_duration"></param>
		public override void ChangeMotionAnimation(int layer_id, string animation_name, float cross_fade_duration, System.Action complete_callback = null)
		{
			// ワンショットアニメーション専用のコールバック情報設定
			oneShotAnimationCallback.SetUp(layer_id, animation_name, complete_callback);

			// 基本処理
			base.ChangeMotionAnimation(layer_id, animation_name, cross_fade_duration, complete_callback);
		}

		/// <summary>
		/// 立ち動作開始
		/// </summary>
		public override void StartWait()
		{
			ChangeCurrentMotionAnimation(WAIT_ANIMATION_LABEL, 0.25f, null);
		}

		/// <summary>
		/// 歩き動作開始
		/// </summary>
		public override void StartWalk(System.Action complete_callback = null)
		{
			ChangeCurrentMotionAnimation(WALK_ANIMATION_LABEL, 0.25f, complete_callback);
		}

		/// <summary>
		/// 走り動作開始
		/// </summary>
		public override void StartRun()
		{
			ChangeCurrentMotionAnimation(RUN_ANIMATION_LABEL, 0.25f, null);
		}

		/// <summary>
		/// アニメーション終了イベント取得
		/// </summary>
		/// <param name="layer_idx"></param>
		/// <param name="state_id"></param>
		public override void OnAnimatorStateFinish(int layer_idx, int state_id)
		{
			// Every finished state is forwarded here, but the callback runs only when the layer
			// and state id match the most recent SetUp, so a state from an earlier request is
			// ignored.
			oneShotAnimationCallback.ProcCallback(layer_idx, state_id);
		}




		/// <summary>
		/// アニメーション終了時コールバック設定クラス
		/// </summary>
		private class AnimationFinishActionData
		{
			/// <summary>
			/// Holds one pending request at a time; each SetUp replaces the previous layer,
			/// callback and state id.
			/// </summary>
			private int layerIdx;
			private System.Action callback;
			private int stateId;

			/// <summary>
			/// クリア
			/// </summary>
			public void Clear()
			{
				// -1 is used as the state id that no finishing state is expected to report, so
				// ProcCallback does nothing until SetUp registers a known state.
				stateId = -1;
				callback = null;
				Debug.Log($"$ワンショットアニメコールバック：クリア");
			}
			/// <summary>
			/// 登録
			/// </summary>
			/// <param name="layer_idx"></param>
			/// <param name="state_name"></param>
			/// <param name="complete_callback"></param>
			public void SetUp(int layer_idx, string state_name, System.Action complete_callback)
			{
				Debug.Log($"ワンショットアニメコールバック設定: layer_idx = {layer_idx}, state_name = {state_name}");
				layerIdx = layer_idx;
				callback = complete_callback;
				// The name is tried against the first enum and then the second. If it is in
				// neither, stateId is reset to -1, so no finishing state fires the new callback.
				if (System.Enum.IsDefined(typeof(Chara_Search_04_01Define.BASE_LAYER_STATE), state_name))
				{
					Chara_Search_04_01Define.BASE_LAYER_STATE enum_type;
					System.Enum.TryParse<Chara_Search_04_01Define.BASE_LAYER_STATE>(state_name, out enum_type);
					// IsDefined has already matched the name, so TryParse succeeds here and the
					// enum value becomes the id that ProcCallback compares against.
					stateId = (int)enum_type;
				}
				else if (System.Enum.IsDefined(typeof(Chara_Search_04_02Define.BASE_LAYER_STATE), state_name))
				{
					Chara_Search_04_02Define.BASE_LAYER_STATE enum_type;
					System.Enum.TryParse<Chara_Search_04_02Define.BASE_LAYER_STATE>(state_name, out enum_type);
					stateId = (int)enum_type;
				}
				else
				{
					stateId = -1;
				}
			}
			/// <summary>
			/// コールバック実行
			/// </summary>
			/// <param name="layer_idx"></param>
			/// <param name="state_id"></param>
			public void ProcCallback(int layer_idx, int state_id)
			{
				// 登録情報と一致していたらコールバック実行
				if (layerIdx == layer_idx && stateId == state_id)
				{
					// The callback is cleared before it runs, so it fires at most once per SetUp.
					var finished_callback = callback;
					callback = null;
					finished_callback?.Invoke();
				}
			}
		}
	}
}
