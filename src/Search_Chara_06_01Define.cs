/// <summary>
/// One layer with eight base-layer states; Empty, Run and Wait match values elsewhere.
/// </summary>
public class Search_Chara_06_01Define
{
	public enum LAYER
	{
		BASE_LAYER
	}

	public enum BASE_LAYER_STATE
	{
		Empty = -1459219776,
		Beckon = -2013350430,
		Lean = 1752573931,
		Run = 1748754976,
		Squat = 329695367,
		Wait = -572773157,
		Peek = 1723858503,
		Sit = 1928080432
	}
}
