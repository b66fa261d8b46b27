namespace Alriria
{
    /// <summary>
    /// "bg_shraiishi-end"
    /// のギミックを制御
    /// </summary>
	public class ShiraishiEndingGimmickController : BaseGimmickController
	{
		
	}
}
