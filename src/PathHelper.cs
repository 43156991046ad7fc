using System;
using System.IO;
using UnityEngine;

/// <summary>
/// A file that is read from MainPath once saved there, and from the bundled resource until then.
/// </summary>
public class PathHelper
{
	public string MainPath { get; private set; }
	public string ResourcePath { get; private set; }

	public bool IsResource
	{
		get { return !FileUtils.Exits(MainPath); }
	}

	public PathHelper(string mainPath, string resourcePath)
	{
		this.MainPath = mainPath;
		this.ResourcePath = resourcePath;
	}

	public static PathHelper ConfigPath
	{
		get { return new PathHelper(Application.persistentDataPath + "/config.xml", "config"); }
	}

	/// <summary>
	/// http://h:1/levels/1/star0001.tun gives persistentDataPath/levels/1/star0001.tun and the
	/// resource levels/1/star0001.
	/// </summary>
	public static PathHelper GetLocalPathFromURL(string url)
	{
		Uri uri;
		string path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? Uri.UnescapeDataString(uri.AbsolutePath) : url;
		if (!path.StartsWith("/"))
		{
			path = "/" + path;
		}
		return new PathHelper(Application.persistentDataPath + path, Path.ChangeExtension(path.Substring(1), null));
	}
}
