/// <summary>
/// Groups named integer states for facial parts; OFF has the same value in TEAR_STATE and
/// SWEAT_STATE.
/// </summary>
public class Chara_ADV_01Define
{
	public enum FACIAL_STATE
	{
		Facial00 = -2036621337
	}

	public enum LIP_STATE
	{
		Empty = -1459219776,
		Lip = 1660619876
	}

	public enum CHEEK_STATE
	{
		Default = 753088835,
		Cheek = -1424677743,
		Shy = 356934092
	}

	public enum TEAR_STATE
	{
		OFF = -1122295863,
		Tear = -371587884
	}

	public enum SWEAT_STATE
	{
		OFF = -1122295863,
		Sweat = 720059435
	}
}
