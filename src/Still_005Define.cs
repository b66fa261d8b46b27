/// <summary>
/// One layer with ten base-layer states at fixed integer values; Default and Wait match other
/// classes.
/// </summary>
public class Still_005Define
{
	public enum LAYER
	{
		BASE_LAYER
	}

	public enum BASE_LAYER_STATE
	{
		Default = 753088835,
		Wait = -572773157,
		Glitch = -416110544,
		Zoom01 = -1436032191,
		Zoom02 = 862892795,
		Blink01 = -1274023157,
		Blink02 = 755409585,
		Finish = 660991534,
		Blink03 = 1510052391,
		Waitin = 267920293
	}
}
