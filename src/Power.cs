/// <summary>
/// The powers a player brings into a fight, sent as bytes in TkdPlayerOptions.Powers.
/// </summary>
public enum Power
{
	jab = 0,
	roundhouse_kick = 1,
	turning_kick = 2,
}
