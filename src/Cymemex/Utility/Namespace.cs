// 汎用処理の名前空間（エクストラ画面のスクリプトが using する。今は中身を使う箇所がない）
namespace Cymemex.Utility
{
}
