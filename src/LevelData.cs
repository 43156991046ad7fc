using System.Collections.Generic;

/// <summary>
/// One level of the level list, with one StarData a constellation file (url + "star0001.tun"...).
/// </summary>
public class LevelData
{
	public string Name { get; private set; }
	public List<StarData> ListStar { get; private set; }

	public int CompletedCount
	{
		get { return ListStar.FindAll(star => star.Completed).Count; }
	}

	public LevelData(LevelXML xml)
	{
		Name = xml.Name;
		ListStar = new List<StarData>();

		for (int i = 1; i <= xml.NumberStar; i++)
		{
			// The star editor names its files star0001.tun, star0002.tun...
			ListStar.Add(new StarData(xml.Url + string.Format("star{0:D4}.tun", i)));
		}
	}
}
