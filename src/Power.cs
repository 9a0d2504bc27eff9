/// <summary>
/// The powers a player brings into a fight, sent as bytes in TkdPlayerOptions.Powers; the other
/// callers send the same set as the raw values 0, 1 and 2.
/// </summary>
public enum Power
{
	jab = 0,
	roundhouse_kick = 1,
	turning_kick = 2,
}
