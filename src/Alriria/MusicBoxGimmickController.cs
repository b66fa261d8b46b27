namespace Alriria
{

    /// <summary>
    /// "bg_005-squareBuildngDoor-entrance"
    /// "bg_005-squareBuildngDoor-std"
    /// "bg_005-squareBuildngDoor-end"
    /// のギミックを制御
    /// </summary> 
    public class MusicBoxGimmickController : BaseGimmickController
    {

    }
}
