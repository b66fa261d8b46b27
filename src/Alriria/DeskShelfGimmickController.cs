namespace Alriria
{

    /// <summary>
    /// "bg_004-deskShelf-normal"
    /// "bg_004-deskShlef-quest"
    /// のギミックを制御
    /// </summary> 
    public class DeskShelfGimmickController : BaseGimmickController
    {

    }
}
