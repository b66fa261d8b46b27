/*
 * Map-selection cell: a button click passes the shown map name to RequestChangeMap, and nothing
 * happens while no handler is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// マップ選択用デバッグセルクラス
/// </summary>
public class DebugMapCell : MonoBehaviour
{
	/* -------------------- 変数 --------------------*/
	[SerializeField] private Text mapName;      // 移動先マップ名表示用
	System.Action<string> RequestChangeMap;     // 要求発行用デリゲート

	/* -------------------- メソッド --------------------*/
	public void OnbuttonClick()
	{
		// 要求が発行されていたら
		RequestChangeMap?.Invoke(mapName.text);
	}
}
