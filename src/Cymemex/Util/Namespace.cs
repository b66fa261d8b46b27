// 汎用処理の名前空間（ExtraBGMController が using する。今は中身を使う箇所がない）
namespace Cymemex.Util
{
}
