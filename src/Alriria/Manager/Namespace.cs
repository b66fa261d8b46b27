// 管理クラスの名前空間（ギミックのコントローラが using する）
namespace Alriria.Manager
{
}
