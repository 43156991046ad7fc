using System.Collections.Generic;

/// <summary>
/// One level of the level list, with one StarData a constellation file (url + "star0001.tun"...).
/// </summary>
public class LevelData
{
	public string Id { get; private set; }
	public string Name { get; private set; }
	public string Url { get; private set; }
	public int NumberStar { get; private set; }
	public List<StarData> ListStar { get; private set; }

	public int CompletedCount
	{
		get { return ListStar.FindAll(star => star.Completed).Count; }
	}

	public LevelData(LevelXML xml)
	{
		Id = xml.Id;
		Name = xml.Name;
		Url = xml.Url ?? string.Empty;
		NumberStar = xml.NumberStar;
		ListStar = new List<StarData>();

		for (int i = 1; i <= NumberStar; i++)
		{
			// The star editor names its files star0001.tun, star0002.tun...
			ListStar.Add(new StarData(Url + string.Format("star{0:D4}.tun", i)));
		}
	}
}
