/*
 * Holds bundle entries serialized as Bundle elements under a Bundles root, found by exact name.
 * The setters add an entry when the name is absent.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

[XmlRoot("Bundles")]
public class AssetBundleManifest {
  
  [XmlElement("Bundle", typeof(AssetBundleData))]
  public List<AssetBundleData> bundles = new List<AssetBundleData>();
  
  public AssetBundleManifest () {
  }

  public AssetBundleData GetData (string bundle) {
    for (int i = 0; i < bundles.Count; i++) {
      if (bundles[i].name == bundle) {
        return bundles[i];
      }
    }
    
    // An unknown name gets version 0 and uri name plus ".unity3d", so "ui" gives "ui.unity3d".
    // This entry is not added to the list.
    return new AssetBundleData(bundle, 0, bundle + ".unity3d");
  }

  public void SetData (AssetBundleData data) {
    for (int i = 0; i < bundles.Count; i++) {
      if (bundles[i].name == data.name) {
        bundles[i] = data;
        return;
      }
    }
    
    bundles.Add(data);
  }
  
  public void SetVersion (string bundle, int version) {
    AssetBundleData data = GetData(bundle);
    data.version = version;
    // Needed because a default from GetData is not yet in the list.
    SetData(data);
  }
  
  public void SetSize (string bundle, long size) {
    AssetBundleData data = GetData(bundle);
    data.size = size;
    SetData(data);
  }

}
