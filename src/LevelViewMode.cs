/// <summary>
/// Lists the level view modes: none, level view and star view.
/// </summary>
public enum LevelViewMode
{
	None,
	LevelView,
	StarView
}
