using Cymemex.Utils; // IPosable

namespace Alriria
{
	using UnityEngine;
	
	/// <summary>
	/// 敵キャラクターの行動：首を落とす
	/// </summary>
	public class EnemyNeckDropTask : EnemyBaseTask
	{
		private GameObject headObj;			// 取れる首
		private Transform headRoot;			// 首集合体
		
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public EnemyNeckDropTask(EnemyCharaMotionController motion_ctrl, EnemyOperationController operation_ctrl, EnemyLightUpController lightup_ctrl)
			: base(motion_ctrl, operation_ctrl, lightup_ctrl) {}

		/// <summary>
		/// 初期化
		/// </summary>
		public override void Initialize()
		{
			motionCtrl.ChangeMotionState(GameDefine.SEARCH_CHARA_MOTION_STATE.SIDE);
		}

		/// <summary>
		/// 実行中処理
		/// </summary>
		/// <param name="duration">実行時間（未使用）</param>
		public override void PlayAction(float duration, System.Action complete_callback = null)
		{
			motionCtrl.PlayMotionFromPoseName("横：転倒：首取れ", complete_callback);
		}

		/// <summary>
		/// 終了処理（取れた首の処理）
		/// </summary>
		public override void ClearnUp()
		{
			// Reverses SetUp: hides the head, puts it back under headRoot and zeroes its local
			// position. SetUp must have run first or headObj is null.
			headObj.SetActive(false);
			headObj.transform.SetParent(headRoot, true);
			headObj.transform.SetLocalPosition(0f, 0f);
		}


		/// <summary>
		/// ポーズ
		/// </summary>
		public override void Pause() { }

		/// <summary>
		/// ポーズ解除
		/// </summary>
		public override void Resume() { }
		
		/// <summary>
		/// 取れる首設定
		/// </summary>
		/// <param name="head_obj"></param>
		public void SetUp(GameObject head_obj, Transform head_root)
		{
			headObj = head_obj;
			headRoot = head_root;
			
			// Detaches the head to headRoot's parent so it can fall apart from the body while
			// keeping its world position.
			headObj.transform.SetParent(headRoot.parent, true);
			headObj.SetActive(true);
		}
	}
}
