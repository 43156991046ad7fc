/*
 * Holds one level entry for XmlSerializer. Its id, name, url, urlImage and numberStar values map
 * to XML attributes, with numberStar converted to an int.
 */
using System.Xml;
using System.Xml.Serialization;

// ===========================================================
// Class LevelXML
// ===========================================================
public class LevelXML {

	// ===========================================================
	// Fields
	// =========================================================== 

	[XmlAttribute("id")]
	public string Id;
	[XmlAttribute("name")]
	public string Name;
	[XmlAttribute("url")]
	public string Url;
	[XmlAttribute("urlImage")]
	public string UrlImage;
	[XmlAttribute("numberStar")]
	public int NumberStar;

}
