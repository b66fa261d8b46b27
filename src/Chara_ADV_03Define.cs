/// <summary>
/// Holds enums for a character animation: LAYER gives seven layers by position, and each per-layer
/// STATE enum assigns fixed integer values to that layer's states. Values are shared by name, so
/// Default is 753088835 in the cheek, tear and sweat enums, and Wait and Empty equal their
/// counterparts in other define classes.
/// </summary>
public class Chara_ADV_03Define
{
	/// <summary>
	/// Positions give indices, from BASE_LAYER as 0 to SWEAT as 6.
	/// </summary>
	public enum LAYER
	{
		BASE_LAYER,
		EYE,
		FACIAL,
		LIP,
		CHEEK,
		TEAR,
		SWEAT
	}

	public enum BASE_LAYER_STATE
	{
		Wait = -572773157
	}

	public enum EYE_STATE
	{
		EyeBlink = 273503541
	}

	public enum FACIAL_STATE
	{
		Facial00 = -2036621337,
		Facial01 = -241389711,
		Facial02 = 1754660555,
		Facial03 = 529714781,
		Facial04 = -2114561026,
		Facial05 = -151950488,
		Facial06 = 1878538962,
		Facial07 = 419367492,
		Facial08 = -2009065515,
		Facial09 = -12114109,
		Facial10 = -1618956634,
		Facial11 = -393765328,
		Facial12 = 1905184650,
		Facial13 = 109707036,
		Facial14 = -1729271105,
		Facial15 = -269854167
	}

	public enum LIP_STATE
	{
		Empty = -1459219776,
		LipSync = 1706294134
	}

	public enum CHEEK_STATE
	{
		Default = 753088835,
		Cheek = -1424677743,
		Shy = 356934092
	}

	public enum TEAR_STATE
	{
		Default = 753088835,
		Tear = -371587884
	}

	public enum SWEAT_STATE
	{
		Default = 753088835,
		Sweat = 720059435
	}
}
