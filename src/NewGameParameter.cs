using UnityEngine;
using static Alriria.SearchPointController;

/// <summary>
/// ニューゲーム時のパラメータ
/// </summary>
[CreateAssetMenu(fileName = "NewGameParameter", menuName = "ScriptableObject/NewGameParameter")]
public class NewGameParameter : ScriptableObject
{
    /// <summary>
    /// 最初に挿入するアクターの種類
    /// </summary>
    public Alriria.GameDefine.ACTOR firstPlayableActor;

    /// <summary>
    /// 最初に入る部屋のデータ
    /// </summary>
    public DestinationAreaData fistIntoMapData;
}
