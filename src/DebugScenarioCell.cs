/*
 * Scenario-playback cell: a button click passes the shown scenario label to RequestPlayScenario,
 * and nothing happens while no handler is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// シナリオ再生デバッグセルクラス
/// </summary>
public class DebugScenarioCell : MonoBehaviour
{
	/* -------------------- 変数 --------------------*/
	[SerializeField] private Text scenarioLabel;    // シナリオ名表示用
	System.Action<string> RequestPlayScenario;      // 要求発行用デリゲート

	/* -------------------- メソッド --------------------*/
	public void OnbuttonClick()
	{
		// 要求が発行されていたら
		RequestPlayScenario?.Invoke(scenarioLabel.text);
	}
}
