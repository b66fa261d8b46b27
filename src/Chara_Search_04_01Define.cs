/// <summary>
/// One layer with fifteen base-layer states at fixed integer values, where Wait and Walk equal
/// those in the other search define classes.
/// </summary>
public class Chara_Search_04_01Define
{
	public enum LAYER
	{
		BASE_LAYER
	}

	public enum BASE_LAYER_STATE
	{
		Wait = -572773157,
		Walk = 765711723,
		Chase = 1463555229,
		AttackOnce = -1462602160,
		AttackLoop = 2060261486,
		PullOut = -1232958937,
		Point = 1986321440,
		SwingDown = -1861689908,
		FallRIP = 1908788819,
		ChaseNoHead = 1591863150,
		LookAround = -1553682491,
		FallMomentum = -2016815958,
		PeerInto = 11162381,
		SwingStop = 882989889,
		SwingUp = 217874857
	}
}
