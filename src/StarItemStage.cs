/// <summary>
/// Display stages of a star item: none, locked, unlocked or checking.
/// </summary>
public enum StarItemStage
{
	None,
	Lock,
	Unlock,
	Checking
}
