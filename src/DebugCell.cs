/*
 * Component holding inspector-set name and value Text labels plus an ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugCell : MonoBehaviour
{
    // ラベル
    [SerializeField] private Text variableName;

    // 値
    [SerializeField] private Text variableValue;

    //ID
    private int variableId;
}
