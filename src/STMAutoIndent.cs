/*
 * Hooks the pre-parse event of SuperTextMesh so that text starting with one of the listed
 * characters gets an indent tag inserted right after that character. The indent width is the mesh
 * size, read once in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(SuperTextMesh))]
public class STMAutoIndent : MonoBehaviour
{
    [SerializeField]
    [CustomLabel("自動インデント開始対象文字列")]
    private string autoIndentTargetCharList = "「";

    private SuperTextMesh superTextMesh;
    private float indentSize;

    private void Awake()
    {
        // With an empty list no handler is registered and superTextMesh stays null, so OnDestroy
        // skips unregistering.
        if (string.IsNullOrEmpty(autoIndentTargetCharList))
        {
            return;
        }

        superTextMesh = GetComponent<SuperTextMesh>();
        indentSize = superTextMesh.size;

        // STMの処理開始時に呼び出されるイベントを登録する
        // 登録することで、指定文字列の追加がプレビュー反映時に自動で行われるようになります。
        superTextMesh.OnPreParse += OnPreParse;
    }

    private void OnDestroy()
    {
        if (superTextMesh != null)
        {
            // 登録解除
            superTextMesh.OnPreParse -= OnPreParse;
        }
    }

    /// <summary>
    /// Only the first character is checked; with a size of 32, 「hi becomes 「&lt;indent=32&gt;hi.
    /// </summary>
    private void OnPreParse(STMTextContainer stm_text_container)
    {
        if (string.IsNullOrEmpty(stm_text_container.text))
        {
            return;
        }

        // 始めの文字列を取得
        var firstChar = stm_text_container.text[0];

        // 始めの文字列が対象文字列と一致しているかチェック
        if (autoIndentTargetCharList.Contains(firstChar.ToString()))
        {
            // 行開始時にインデントをサイズのタグを行う
            stm_text_container.text = stm_text_container.text.Insert(1, $"<indent={indentSize}>");
        }

    }
}
