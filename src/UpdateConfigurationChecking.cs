using System;
using UnityEngine;

/// <summary>
/// Downloads the newest configuration from the current one's UrlConfig and saves it over the local
/// copy.
/// </summary>
public class UpdateConfigurationChecking
{
	public static readonly UpdateConfigurationChecking Instance = new UpdateConfigurationChecking();

	/// <summary>
	/// Called once a check: true when the configuration was downloaded and saved.
	/// </summary>
	public Action<bool> OnCheckingHandler;

	public void Init()
	{
		Model.Instance.LoadConfig();
	}

	public void CheckingUpdate(Action<float> onPercent)
	{
		if (onPercent != null)
		{
			onPercent(0);
		}

		if (Model.Instance.Config == null)
		{
			Model.Instance.LoadConfig();
		}

		Configuration config = Model.Instance.Config;
		if (config == null || string.IsNullOrEmpty(config.UrlConfig))
		{
			OnChecking(false);
			return;
		}

		Loader.Get<string>(config.UrlConfig, (request) =>
		{
			string text = request.Data;
			if (string.IsNullOrEmpty(text) || Configuration.Parse(text) == null)
			{
				Debug.LogWarning("CheckingUpdate: no configuration at " + request.Url);
				OnChecking(false);
				return;
			}

			if (!LevelManager.SaveFile(PathHelper.ConfigPath.MainPath, text))
			{
				OnChecking(false);
				return;
			}

			if (onPercent != null)
			{
				onPercent(1);
			}
			OnChecking(true);
		}, (request) =>
		{
			Debug.LogWarning("CheckingUpdate: " + request.Error);
			OnChecking(false);
		});
	}

	void OnChecking(bool complete)
	{
		if (OnCheckingHandler != null)
		{
			OnCheckingHandler(complete);
		}
	}
}
