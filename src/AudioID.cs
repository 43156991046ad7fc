/// <summary>
/// Identifies sounds to play.
/// </summary>
public enum AudioID
{
	ButtonClick,
	Background
}
