using System;
using UnityEngine;

/// <summary>
/// One constellation: the URL of its star file and whether the player has completed it.
/// </summary>
public class StarData
{
	public event EventHandler UpdateCompleteHandler;

	bool completed;

	public StarData(string url)
	{
		Url = url;
	}

	public string Url { get; private set; }

	/// <summary>
	/// Raises UpdateCompleteHandler only when the value changes.
	/// </summary>
	public bool Completed
	{
		get { return completed; }
		set
		{
			if (completed == value)
			{
				return;
			}
			completed = value;
			if (UpdateCompleteHandler != null)
			{
				UpdateCompleteHandler(this, EventArgs.Empty);
			}
		}
	}

	public string LocalPath
	{
		get { return PathHelper.GetLocalPathFromURL(Url).MainPath; }
	}

	public bool IsSaved
	{
		get { return FileUtils.Exits(LocalPath); }
	}

	/// <summary>
	/// true at once when the file is saved locally; otherwise false, then true once it is downloaded
	/// and saved (no second call when the download fails).
	/// </summary>
	public void CheckExistStar(Action<bool> callback)
	{
		if (IsSaved)
		{
			callback(true);
			return;
		}

		callback(false);
		Download((saved) =>
		{
			if (saved)
			{
				callback(true);
			}
		});
	}

	/// <summary>
	/// Downloads and saves the star file; onDone(true) once it is saved.
	/// </summary>
	public void Download(Action<bool> onDone)
	{
		Loader.Get<byte[]>(Url, (request) =>
		{
			onDone(request.Data.Length > 0 && LevelManager.SaveFile(LocalPath, request.Data));
		}, (request) =>
		{
			onDone(false);
		});
	}
}
