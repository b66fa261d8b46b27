/// <summary>
/// One layer with six base-layer states; Empty and Wait match other classes.
/// </summary>
public class Search_Chara_05_01Define
{
	public enum LAYER
	{
		BASE_LAYER
	}

	public enum BASE_LAYER_STATE
	{
		Empty = -1459219776,
		LookDown = -332976371,
		Pull = 893350877,
		Wait = -572773157,
		Walk = 765711723,
		Wave = 2050359991
	}
}
