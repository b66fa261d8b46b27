namespace Alriria
{
    /// <summary>
    /// "bg_012-sanzuriver-boss"
    /// "bg_012-sanzuriver-exit"
    /// "bg_012-sanzuriver-start"
    /// のギミックを制御
    /// </summary>
	public class SanzuRiverGimmickController : BaseGimmickController
	{
		
	}
}
