/*
 * Holds only fields for a map list: a filter input, a cell prefab, a scroll view, the created
 * cells and an initialized flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// マップ選択用デバッグリスト
/// </summary>
public class DebugMapList : MonoBehaviour
{
	[SerializeField] private InputField mapNameNarrowDown;   // 検索画面
	[SerializeField] private GameObject cellPrefab;          // セルのプレハブ
	private ScrollRect scrollView;   // 縦スクロールバー
	private List<DebugMapCell> dataCellList;   // 生成したセルの管理リスト

	private bool isInitialize = false;
}
