/*
 * Holds only fields for a scenario list: a filter input, a cell prefab, a scroll view, the created
 * cells and an initialized flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シナリオ再生デバッグリスト
/// </summary>
public class DebugScenarioList : MonoBehaviour
{
	[SerializeField] private InputField scenarioNarrowDown;   // 検索画面
	[SerializeField] private GameObject cellPrefab;           // セルのプレハブ
	private ScrollRect scrollView;   // 縦スクロールバー
	private List<DebugScenarioCell> dataCellList;   // 生成したセルの管理リスト

	// 初期化済みフラグ
	private bool isInitialize = false;
}
