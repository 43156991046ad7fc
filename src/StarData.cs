using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One constellation: the URL of its star file and whether the player has completed it.
/// </summary>
public class StarData
{
	public event EventHandler UpdateCompleteHandler;

	bool completed;
	List<Action<bool>> downloading;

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
	/// Downloads and saves the star file; calls made while a download runs wait for that one.
	/// </summary>
	public void Download(Action<bool> onDone)
	{
		if (downloading != null)
		{
			downloading.Add(onDone);
			return;
		}

		downloading = new List<Action<bool>> { onDone };
		Loader.Get<byte[]>(Url, (request) =>
		{
			bool saved = request.Data != null && request.Data.Length > 0 && LevelManager.SaveFile(LocalPath, request.Data);
			OnDownloaded(saved);
		}, (request) =>
		{
			Debug.LogWarning("StarData: " + Url + ": " + request.Error);
			OnDownloaded(false);
		});
	}

	void OnDownloaded(bool saved)
	{
		List<Action<bool>> callbacks = downloading;
		downloading = null;
		foreach (Action<bool> callback in callbacks)
		{
			if (callback != null)
			{
				callback(saved);
			}
		}
	}
}
