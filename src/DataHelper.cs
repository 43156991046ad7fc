using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Star files: a 0 byte, the star count, the stars (ID, X, Y, Z), the line count, the lines (IDA, IDB).
/// </summary>
public class DataHelper
{
	/// <summary>
	/// Returns false, writing nothing, when the file already exists.
	/// </summary>
	public static bool Save(string path, List<Star> stars, List<Line> lines)
	{
		string directory = FileUtils.GetDirectoryName(path);
		if (!string.IsNullOrEmpty(directory))
		{
			Directory.CreateDirectory(directory);
		}

		List<object> list = new List<object>();
		// Skipped by FileUtils.ReadBinaryFile.
		list.Add((byte)0);
		list.Add(stars.Count);
		foreach (Star star in stars)
		{
			star.AddParamsData(ref list);
		}
		list.Add(lines.Count);
		foreach (Line line in lines)
		{
			line.AddParamsData(ref list);
		}

		return FileUtils.WriteBinaryFile(path, list);
	}

	/// <summary>
	/// Clears both lists and fills them from the file; false when the file is missing or cannot be
	/// read (the lists are then left empty).
	/// </summary>
	public static bool Load(string path, ref List<Star> stars, ref List<Line> lines)
	{
		if (stars == null)
		{
			stars = new List<Star>();
		}
		if (lines == null)
		{
			lines = new List<Line>();
		}
		stars.Clear();
		lines.Clear();

		if (!FileUtils.Exits(path))
		{
			return false;
		}

		StructData starData = new StructData(typeof(Star[]));
		StructData lineData = new StructData(typeof(Line[]));
		List<StructData> list = new List<StructData> { starData, lineData };

		try
		{
			FileUtils.ReadBinaryFile(path, ref list);
		}
		catch (Exception e)
		{
			Debug.LogError("DataHelper.Load() error: " + path + ": " + e.Message);
			return false;
		}

		stars.AddRange((Star[])starData.Data);
		lines.AddRange((Line[])lineData.Data);
		return true;
	}
}
