/// <summary>
/// One layer with four base-layer states; Wait matches other classes.
/// </summary>
public class Chara_Search_04_02Define
{
	public enum LAYER
	{
		BASE_LAYER
	}

	public enum BASE_LAYER_STATE
	{
		Wait = -572773157,
		TurnLeft = -1847120011,
		TurnRight = -685270779,
		Dizzy = -2012216193
	}
}
