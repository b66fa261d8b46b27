using UnityEngine;
using UnityEngine.EventSystems;

namespace Alriria
{
    /// <summary>
    /// "bg_009-hairblock-normal"
    /// のギミックを制御
    /// </summary>
	public class HairBlockGimmickController : BaseGimmickController
    {
        
    }
}
