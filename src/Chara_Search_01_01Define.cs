/// <summary>
/// Defines four layers for a searching character and fixed integer values for each layer's states;
/// Wait and Empty reuse the values seen in other define classes.
/// </summary>
public class Chara_Search_01_01Define
{
	/// <summary>
	/// Positions give indices, from BASE_LAYER as 0 to LIP as 3.
	/// </summary>
	public enum LAYER
	{
		BASE_LAYER,
		LIGHTUPDOWN,
		EYE,
		LIP
	}

	public enum BASE_LAYER_STATE
	{
		Wait = -572773157,
		Walk = 765711723,
		Run = 1748754976,
		SearchUp = -551469818,
		SearchSide = 1161746974,
		SearchDown = 2051035536,
		EventWalk = -201946143,
		StepBack = -335605689,
		EventSearchStart = -226377212,
		EventSearchIdle = -111684352,
		EventSearchEnd = 474908163
	}

	public enum LIGHTUPDOWN_STATE
	{
		Empty = -1459219776,
		LightUpDown = -2129383497
	}

	public enum EYE_STATE
	{
		Eye_Open = -1160531091,
		Eye_Close = -240690976,
		Eye_Scared = 1488816034,
		Eye_LookAround = 848913278
	}

	public enum LIP_STATE
	{
		Lip_Close = 341404921,
		Lip_OpenUp = 816173353,
		Lip_OpenDown = -1042274262
	}
}
