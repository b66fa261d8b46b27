/*
 * Test harness for one gimmick: once app setup finishes it marks every inventory item as held,
 * then, only if an active BaseGimmickController lies under gimmickRoot, initializes the ADV,
 * inventory and cursor managers. As the game communicator it routes cursor-mode calls to the
 * cursor manager and opens the item box from cursor mode, while save, game over, staff roll, menu
 * and title requests only log.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;
using Cymemex.Framework;
using Alriria;

/// <summary>
/// 開発専用のマネージャクラス
/// </summary>
public class GimmickCreatorManager : MonoBehaviour, IGameCommunicator
{
	[SerializeField] private CursorManager cursorMngr;   // カーソルマネージャ
	[SerializeField] private InventoryManager inventoryMngr;   // インベントリマネージャ
	[SerializeField] private AdvManager advMngr;   // ADVマネージャ
	[SerializeField] private Transform gimmickRoot;  // ギミック生成
	void Awake()
	{
	}

	void Start()
	{
		// Runs as a coroutine so it can wait for the app's own initialization before touching game
		// data.
		StartCoroutine(Initialize());
	}

	IEnumerator Initialize()
	{
		// ゲームデータの強制初期化
		yield return new WaitWhile(() => Core.I.App.isInitializeProc);
		GameDataModel dataModel = Core.I.App.gameDataModel;

		// インベントリの全アイテム所持状態にする
		foreach (GameDefine.INVENTORY_BOX_TYPE box_type in Enum.GetValues(typeof(GameDefine.INVENTORY_BOX_TYPE)))
		{
			// Each item label in every inventory box type is assigned 1, marking all items as
			// owned.
			foreach (var item_data in dataModel.GetItemDataList((int)box_type))
			{
				dataModel.AssignValue(item_data.label, 1);
			}
		}

		// ギミックがアクティブでないなら中断
		if (gimmickRoot.GetComponentInChildren<BaseGimmickController>() == null)
		{
			// GetComponentInChildren skips inactive objects, so with no active gimmick the
			// managers stay uninitialized.
			Debug.LogWarning("アクティブなギミックが存在しませんでした！\nテストするには一つのギミックをアクティブにしてください！");
			yield break;
		}

		// ADV処理/インベントリ初期化/カーソル初期化
		advMngr.Initialize(this, null);
		inventoryMngr.Initialize();
		cursorMngr.Initialize();
	}

	void OpenMenuInCursorMode()
	{
		// メニューが開けないなら中止
		if (!advMngr.IsItemUsable()) { return; }

		// アイテムを選択可能に
		advMngr.PauseGimmick(true);    // 選択が終了するまでギミック停止
		advMngr.LockPlayScenario(true);   // 選択が終了するまでシナリオ処理停止
		cursorMngr.SetOperatable(false);   // カーソルを行動不可に

		// The callback shows the item icon if an item was chosen, then restores cursor, scenario
		// and gimmick in reverse order of the pauses.
		inventoryMngr.OpenBoxByDirect(GameDefine.INVENTORY_BOX_TYPE.ITEM, () =>
		{
			// メニューを開き終わったあと
			cursorMngr.SetActiveItemIcon(Core.I.App.IsUseItem);  // カーソルにアイテムを差し込むか
			cursorMngr.SetOperatable(true);                 // カーソルを操作可に
			advMngr.LockPlayScenario(false);                // シナリオを再開
			advMngr.PauseGimmick(false);                    // ギミックを再開
		});
	}

	// カーソルモード開始
	public void StartCursorMode(bool is_light_cursor, bool attach_item, ICancelable i_cancelable, IGimmick i_gimmick)
	{
		// OpenMenuInCursorMode is handed to the cursor manager so cursor mode can open the item
		// box.
		cursorMngr.SetCallback(i_cancelable, i_gimmick, OpenMenuInCursorMode);
		cursorMngr.SetEnableCursor(true);
		cursorMngr.SetActiveItemIcon(attach_item);
		if (is_light_cursor) cursorMngr.ActiveLightCursor();
		else cursorMngr.ActiveNormalCursor();
	}
	// カーソル操作権の変更
	public void SetCursorOperatable(bool is_on)
	{
		cursorMngr.SetOperatable(is_on);
	}
	// カーソル移動
	public void ForceCursorMove(Vector2 target_pos)
	{
		cursorMngr.MoveToTarget(target_pos);
	}
	// アイテム使用フラグ初期化
	public void ResetUseItem()
	{
		Core.I.App.ResetUseItem();
		cursorMngr.SetActiveItemIcon(false);
	}
	// カーソルモード終了
	public void FinishCursorMode()
	{
		cursorMngr.SetActiveItemIcon(false);
		cursorMngr.SetEnableCursor(false);
	}

	/* -------------------- IGameCommunicator --------------------*/

	// セーブモード起動
	public void OpenSaveMode(Action finish_callback)
	{
		// Only logs; finish_callback is not invoked here or in StartGameOver.
		Debug.Log("セーブモードが呼ばれました");
	}
	// ゲームオーバーモード起動
	public void StartGameOver(GameDefine.GAMEOVER_EFFECT eff_type, Action finish_callback)
	{
		Debug.Log("ゲームオーバーが呼ばれました.");
	}
	// スタッフロール起動
	public void GotoStaffRoll(GameDefine.END_TYPE end_type)
	{
		Debug.Log("スタッフロール遷移が呼ばれました.");
	}

	// WorldTimeLimit操作インターフェースを返す
	public IWorldTimeLimit GetWorldTimeLimitInterface() { return null; }
	/// <summary>
	/// Only logs; the callbacks here are not invoked.
	/// </summary>
	public void OpenMenu(Vector2 show_position, Action closed_callback)
	{
		Debug.Log("インベントリを開こうとしました");
	}
	public void OpenReturnToTitleDialog(Action canceled_callback)
	{
		Debug.Log("タイトルに戻ろうとしました");
	}
}
