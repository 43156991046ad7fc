/// <summary>
/// Defines seven named keys, numbered 0 to 6 in declaration order, so reordering changes their
/// values.
/// </summary>
public enum StorageKey
{
	ConfigVersion,
	LevelVersion,
	EditDataVersion,
	MusicVolume,
	SoundVolume,
	LevelManager_DataSave,
	OpenTutorial
}
