namespace Alriria
{

    /// <summary>
    /// "bg_3-airflowShooter-entrance"
    /// "bg_3-airflowShooter-std"
    /// "bg_3-airflowShooter-end"
    /// "bg_3-airflowShooter-stairs"
    /// のギミックを制御
    /// </summary>
    public class AirShooterGimmickController : BaseGimmickController
    {

    }
}
