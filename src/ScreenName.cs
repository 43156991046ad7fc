/// <summary>
/// Later members count up from Menu's 0, so inserting one renumbers those after it.
/// </summary>
public enum ScreenName
{
	Menu = 0,
	GamePlay,
	Levels,
	Update,
	About,
}
