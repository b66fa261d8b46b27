// UIコントローラの名前空間（ギミックのコントローラが using する）
namespace Alriria.UI.Controller
{
}
