// シナリオ関連の名前空間（ギミック制御クラスが using する）
namespace Cymemex.Framework.Scenario
{
}
