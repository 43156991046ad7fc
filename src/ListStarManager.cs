using System.Collections.Generic;

/// <summary>
/// The stars and lines of one constellation.
/// </summary>
public class ListStarManager
{
	public List<Star> Stars { get; set; }
	public List<Line> Lines { get; set; }
}
