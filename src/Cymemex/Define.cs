namespace Cymemex {
  /// <summary>
  /// ゲーム全体の定義
  /// </summary>
  public static class Define {
    /// <summary>
    /// サウンド定義
    /// Scenario commands name sounds by their index in these lists (PlaySe's SE id indexes
    /// SE_LIST, PlayBgm's BGM id indexes BGM_LIST), so entries are only ever appended.
    /// </summary>
    public static class Sound {
      /// <summary>
      /// SE一覧：起動時に全て読み込んでキャッシュする
      /// Holds every clip the code plays through the SE track by name, the jingles included,
      /// and "91013", which the enemy reads from the cache directly.
      /// </summary>
      public static readonly string[] SE_LIST = new string[] {
        "SE_001", "SE_002", "SE_003", "SE_004", "SE_005", "SE_006", "SE_008", "SE_010",
        "SE_012", "SE_017", "SE_023", "SE_051", "SE_052", "SE_056", "SE_057", "SE_059",
        "SE_069", "SE_070", "SE_071", "SE_071_01", "SE_072", "SE_073_01", "SE_073_02", "SE_101",
        "91013", "92001", "92002", "92003",
      };

      /// <summary>
      /// BGM一覧：BGMと環境音（都度読み込み）
      /// </summary>
      public static readonly string[] BGM_LIST = new string[] {
        "BGM_001", "BGM_002", "BGM_003", "BGM_004", "BGM_005", "BGM_006", "BGM_007", "BGM_008", "BGM_009", "BGM_010",
        "BGM_011", "BGM_012", "BGM_013", "BGM_014", "BGM_015", "BGM_016", "BGM_017", "BGM_018", "BGM_019", "BGM_020",
      };

      /// <summary>
      /// ジングル一覧
      /// Jingles play on the SE track, which plays only cached clips, so each is in SE_LIST too.
      /// </summary>
      public static readonly string[] JINGLE_LIST = new string[] {
        "92001", "92002", "92003",
      };
    }
  }
}
