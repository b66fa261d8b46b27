/*
 * Holds only fields for a variable list: a filter input, a cell prefab, a scroll view, created
 * DebugCell entries and an initialized flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugVariableList : MonoBehaviour
{
    [SerializeField] private InputField scriptValueNarrowDown;  //検索画面
    [SerializeField] private GameObject cellPrefab;  //セルのプレハブ
    private ScrollRect scrollView;     // 縦スクロールバー
    private List<DebugCell> dataCellList;     //生成したセルの管理リスト

    private bool isInitialize = false;
}
