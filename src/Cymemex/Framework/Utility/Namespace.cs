// フレームワークの汎用処理の名前空間（探索のモーション・タスク・マップのクラスが using する）
namespace Cymemex.Framework.Utility
{
}
