using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// The game's server addresses, read from config.xml.
/// </summary>
public class Configuration
{
	/// <summary>
	/// Where the newest configuration is.
	/// </summary>
	public string UrlConfig { get; set; }
	public string UrlCheckServerAlive { get; set; }
	public string UrlLevels { get; set; }

	/// <summary>
	/// Returns null when the text is not a configuration.
	/// </summary>
	public static Configuration Parse(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return null;
		}

		try
		{
			XmlSerializer serializer = new XmlSerializer(typeof(Configuration));
			using (XmlReader reader = XmlReader.Create(new StringReader(text.TrimStart('\uFEFF'))))
			{
				if (!serializer.CanDeserialize(reader))
				{
					return null;
				}
				return serializer.Deserialize(reader) as Configuration;
			}
		}
		catch (Exception)
		{
			return null;
		}
	}
}
