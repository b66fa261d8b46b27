/*
 * Defines scene names as string constants and as a matching enum, with two dictionaries that
 * convert between them in each direction; None pairs with an empty string.
 */
using System.Collections.Generic;

/// <summary>
/// シーンの名称
/// </summary>
[System.Serializable]
public static class SceneName
{
    public const string Loading = "Loading";
    public const string Splash = "Splash";
    public const string Title = "Title";
    public const string InGame = "InGame";
    public const string Config = "Config";
    public const string Extra = "Extra";
    public const string SaveData = "SaveData";
    public const string StaffRoll = "StaffRoll";

    public enum Name
    {
        None,
        Loading,
        Splash,
        Title,
        InGame,
        Config,
        Extra,
        SaveData,
        StaffRoll,
    }

    /// <summary>
    /// A new scene needs a constant, an enum member and an entry in both dictionaries, or one
    /// direction of lookup misses it.
    /// </summary>
    public static readonly Dictionary<Name, string> SceneNameDic = new Dictionary<Name, string>()
    {
        { Name.None, ""},
        { Name.Loading, Loading },
        { Name.Splash, Splash },
        { Name.Title, Title },
        { Name.InGame, InGame },
        { Name.Config, Config },
        { Name.Extra, Extra },
        { Name.SaveData, SaveData },
        { Name.StaffRoll, StaffRoll },
    };

    /// <summary>
    /// Indexing with a name not listed here, including one that differs only in casing, throws
    /// KeyNotFoundException; TryGetValue avoids that.
    /// </summary>
    public static readonly Dictionary<string, Name> SceneNameStringDic = new Dictionary<string, Name>()
    {
        { "", Name.None},
        { Loading, Name.Loading },
        { Splash, Name.Splash },
        { Title, Name.Title },
        { InGame, Name.InGame },
        { Config, Name.Config },
        { Extra, Name.Extra },
        { SaveData, Name.SaveData },
        { StaffRoll, Name.StaffRoll },
    };
}
