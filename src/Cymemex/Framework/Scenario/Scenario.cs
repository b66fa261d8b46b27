namespace Cymemex.Framework.Scenario
{
    // シナリオ関連の名前空間（ギミック制御クラスが参照する。中身はまだ無い）
}
