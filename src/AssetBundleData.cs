/*
 * Maps one bundle to a Bundle XML element, with name, version and size as attributes and uri as
 * its text.
 */
using System.Xml.Serialization;

[XmlRoot("Bundle")]
public class AssetBundleData {

  [XmlAttribute("name")]
  public string name;

  [XmlAttribute("version")]
  public int version;

  [XmlAttribute("size")]
  public long size;

  [XmlText(typeof(string))]
  public string uri;
  
  /// <summary>
  /// XmlSerializer needs this parameterless constructor.
  /// </summary>
  public AssetBundleData () {
  }
  
  public AssetBundleData (string name, int version, string uri) {
    this.name = name;
    this.version = version;
    this.uri = uri;
  }

}
