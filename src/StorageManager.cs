using UnityEngine;

/// <summary>
/// Saved values, kept in PlayerPrefs under the StorageKey's name.
/// </summary>
public class StorageManager
{
	public static void SetInt(StorageKey key, int value)
	{
		PlayerPrefs.SetInt(key.ToString(), value);
		PlayerPrefs.Save();
	}

	public static float GetFloat(StorageKey key, float defaultValue = 0)
	{
		return PlayerPrefs.GetFloat(key.ToString(), defaultValue);
	}

	public static void SetFloat(StorageKey key, float value)
	{
		PlayerPrefs.SetFloat(key.ToString(), value);
		PlayerPrefs.Save();
	}

	public static string GetString(StorageKey key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key.ToString(), defaultValue);
	}

	public static void SetString(StorageKey key, string value)
	{
		PlayerPrefs.SetString(key.ToString(), value);
		PlayerPrefs.Save();
	}

	public static bool HasKey(StorageKey key)
	{
		return PlayerPrefs.HasKey(key.ToString());
	}

	/// <summary>
	/// Deletes every saved value, not only the StorageKey ones.
	/// </summary>
	public static void RemoveAll()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}
}
