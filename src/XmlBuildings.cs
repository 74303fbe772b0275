using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Listing structure of what XML file should look like -> Buildings(definitions goes here)
/// </summary>
[XmlRootAttribute("Buildings")]
public class Buildings{
	/// <summary>
	/// Each &lt;Building&gt; directly under &lt;Buildings&gt; becomes one entry, with no wrapping
	/// array element.
	/// </summary>
	[XmlElement("Building", typeof(BuildingData))]
	public BuildingData[] buildings{get; set;}


}

//get to the building level  from resources level to Definition of Building
public class BuildingData{
	[XmlAttribute("name")]
	public string name{get; set;}
	/// <summary>
	/// Price is the element's text and must parse as an int: &lt;Building
	/// name="x"&gt;250&lt;/Building&gt; gives 250.
	/// </summary>
	[XmlText(typeof(int))]
	public int price;
	/// <summary>
	/// When the attribute is absent the field keeps its default, true.
	/// </summary>
	[XmlAttribute("unlocked")]
	public bool unlocked = true;
}
