using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// The levels from the saved level list, their downloads, the current level and star, and which
/// stars are completed.
/// </summary>
public class LevelManager
{
	public static readonly LevelManager Instance = new LevelManager();

	static XmlSerializer levelsSerializer;

	public LevelManager()
	{
		LevelsGame = new List<LevelData>();
	}

	public List<LevelData> LevelsGame { get; private set; }
	public bool LoadedLevels { get; private set; }
	public LevelData CurrentLevel { get; private set; }
	public StarData CurrentStar { get; private set; }

	public void SetCurrentLevel(LevelData level)
	{
		CurrentLevel = level;
	}

	/// <summary>
	/// Also makes the level holding the star the current level.
	/// </summary>
	public void SetCurrentStar(StarData star)
	{
		CurrentStar = star;
		LevelData level = LevelsGame.Find(item => item.ListStar.Contains(star));
		if (level != null)
		{
			CurrentLevel = level;
		}
	}

	/// <summary>
	/// The current star while it is not completed, else the first star not completed over all
	/// levels; null when every star is completed.
	/// </summary>
	public StarData NextStar()
	{
		if (CurrentStar != null && !CurrentStar.Completed)
		{
			return CurrentStar;
		}

		foreach (LevelData level in LevelsGame)
		{
			foreach (StarData star in level.ListStar)
			{
				if (!star.Completed)
				{
					return star;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// Rebuilds LevelsGame from the saved level list (empty without a list or configuration) and
	/// marks the stars completed in the saved progress.
	/// </summary>
	public void LoadListLevels()
	{
		Configuration config = GetConfig();
		List<LevelData> levels = new List<LevelData>();

		if (config != null && !string.IsNullOrEmpty(config.UrlLevels))
		{
			string path = PathHelper.GetLocalPathFromURL(config.UrlLevels).MainPath;
			List<LevelXML> list = FileUtils.Exits(path) ? ParseLevels(FileUtils.ReadAllText(path)) : null;
			if (list != null)
			{
				List<string> completed = SavedUrls();
				foreach (LevelXML xml in list)
				{
					LevelData level = new LevelData(xml);
					foreach (StarData star in level.ListStar)
					{
						star.Completed = completed.Contains(star.Url);
					}
					levels.Add(level);
				}
			}
		}

		LevelsGame = levels;
		CurrentLevel = null;
		CurrentStar = null;
		LoadedLevels = true;
	}

	/// <summary>
	/// Downloads and saves the level list, loads it, then downloads every star file not saved yet;
	/// onComplete(false) when the list or any file fails.
	/// </summary>
	public void DownsAllLevels(Action<bool> onComplete, Action<float> onPercent)
	{
		Configuration config = GetConfig();
		if (config == null || string.IsNullOrEmpty(config.UrlLevels))
		{
			Complete(onComplete, false);
			return;
		}

		Loader.Get<string>(config.UrlLevels, (request) =>
		{
			if (ParseLevels(request.Data) == null)
			{
				Debug.LogWarning("DownsAllLevels: no level list at " + request.Url);
				Complete(onComplete, false);
				return;
			}

			SaveFile(PathHelper.GetLocalPathFromURL(config.UrlLevels).MainPath, request.Data);
			LoadListLevels();
			DownloadStars(onComplete, onPercent);
		}, (request) =>
		{
			Debug.LogWarning("DownsAllLevels: " + request.Error);
			Complete(onComplete, false);
		});
	}

	/// <summary>
	/// Saves the Urls of the completed stars, one a line. Stars not in LevelsGame keep their saved
	/// state, so nothing is lost while the levels are not loaded.
	/// </summary>
	public void SaveDataIntoLocal()
	{
		List<string> urls = SavedUrls();
		foreach (LevelData level in LevelsGame)
		{
			foreach (StarData star in level.ListStar)
			{
				if (!star.Completed)
				{
					urls.Remove(star.Url);
				}
				else if (!urls.Contains(star.Url))
				{
					urls.Add(star.Url);
				}
			}
		}
		StorageManager.SetString(StorageKey.LevelManager_DataSave, string.Join("\n", urls));
	}

	/// <summary>
	/// Makes the file's folder and writes the text or bytes over any old file; true when it is written.
	/// </summary>
	public static bool SaveFile(string path, object data)
	{
		try
		{
			Directory.CreateDirectory(FileUtils.GetDirectoryName(path));
			return FileUtils.CreateFile(path, data, true);
		}
		catch (Exception e)
		{
			Debug.LogWarning("SaveFile: " + path + ": " + e.Message);
			return false;
		}
	}

	void DownloadStars(Action<bool> onComplete, Action<float> onPercent)
	{
		List<StarData> missing = new List<StarData>();
		int all = 0;
		foreach (LevelData level in LevelsGame)
		{
			foreach (StarData star in level.ListStar)
			{
				all++;
				if (!star.IsSaved)
				{
					missing.Add(star);
				}
			}
		}

		// Files already saved count as done at once.
		int done = all - missing.Count;
		int waiting = missing.Count;
		bool success = true;
		Percent(onPercent, all == 0 ? 1f : (float)done / all);
		if (waiting == 0)
		{
			Complete(onComplete, true);
			return;
		}

		foreach (StarData star in missing)
		{
			star.Download((saved) =>
			{
				if (saved)
				{
					done++;
					Percent(onPercent, (float)done / all);
				}
				else
				{
					success = false;
				}

				waiting--;
				if (waiting == 0)
				{
					Complete(onComplete, success);
				}
			});
		}
	}

	Configuration GetConfig()
	{
		if (Model.Instance.Config == null)
		{
			Model.Instance.LoadConfig();
		}
		return Model.Instance.Config;
	}

	static List<LevelXML> ParseLevels(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}

		if (levelsSerializer == null)
		{
			// Made once: each serializer built with a root attribute generates a new assembly.
			levelsSerializer = new XmlSerializer(typeof(List<LevelXML>), new XmlRootAttribute("levels"));
		}

		try
		{
			using (StringReader reader = new StringReader(text.TrimStart('\uFEFF')))
			{
				return (List<LevelXML>)levelsSerializer.Deserialize(reader);
			}
		}
		catch (InvalidOperationException e)
		{
			Debug.LogWarning("LevelManager: not a level list: " + e.Message);
			return null;
		}
	}

	static List<string> SavedUrls()
	{
		List<string> urls = new List<string>();
		string saved = StorageManager.GetString(StorageKey.LevelManager_DataSave) ?? string.Empty;
		foreach (string line in saved.Split('\n'))
		{
			string url = line.Trim();
			if (url.Length > 0 && !urls.Contains(url))
			{
				urls.Add(url);
			}
		}
		return urls;
	}

	static void Percent(Action<float> onPercent, float percent)
	{
		if (onPercent != null)
		{
			onPercent(percent);
		}
	}

	static void Complete(Action<bool> onComplete, bool success)
	{
		if (onComplete != null)
		{
			onComplete(success);
		}
	}
}
