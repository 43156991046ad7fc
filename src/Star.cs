using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One star of a constellation: its ID and its position in the picture (X, Y) plus a depth (Z).
/// </summary>
public class Star
{
	public int ID { get; private set; }
	public int X { get; set; }
	public int Y { get; set; }
	public int Z { get; set; }

	/// <summary>
	/// The star's 3D transform while a round is played; null elsewhere.
	/// </summary>
	public Transform Target { get; set; }

	public Star()
	{
	}

	public Star(int id, int x, int y)
	{
		this.ID = id;
		this.X = x;
		this.Y = y;
	}

	public void SetID(int id)
	{
		this.ID = id;
	}

	/// <summary>
	/// Appends ID, X, Y then Z; the same order as PaseData reads them.
	/// </summary>
	public void AddParamsData(ref List<object> paramsData)
	{
		paramsData.Add(ID);
		paramsData.Add(X);
		paramsData.Add(Y);
		paramsData.Add(Z);
	}

	public static Star PaseData(int id, int x, int y, int z)
	{
		return new Star(id, x, y) { Z = z };
	}
}
