/// <summary>
/// Visual state of a StarItem; None shows no stage.
/// </summary>
public enum StarItemStage
{
	None,
	Lock,
	Unlock,
	Checking
}
