/*
 * Loads neighborhood prices from an XML text asset and handles buying neighborhoods with the
 * user's studs. The XML root is NeigborhoodCost, holding Neighborhood elements whose id attribute
 * names a neighborhood and whose text is its integer price. Load turns these into an id-to-price
 * map. On singleton wake, the controller loads that map and caches every Neighborhood in the
 * scene. IsJobTypeAvailable then scans the cache for unlocked neighborhoods with jobs of a given
 * type.
 */
using UnityEngine;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;

[XmlRootAttribute("NeigborhoodCost")]
public class Neighborhoods
{
	[XmlElement("Neighborhood",typeof(NeighborhoodData))]
	public NeighborhoodData[] neighborhoods { get; set; }
}



public class NeighborhoodData
{
	
	[XmlAttribute("id")]
	public string ID { get; set; }
	
	[XmlText(typeof(int))]
	public int Price { get; set; }
}

public class NeighborhoodController : SingletonBehaviour<NeighborhoodController>
{
    public TextAsset asset;

    protected override void OnSingletonAwake()
    {
        base.OnSingletonAwake();

        // With no asset, Load returns null and GetPrice then prices every neighborhood at 0.
        m_prices = Load(asset);
        m_neighborhoods = FindObjectsOfType(typeof(Neighborhood)) as Neighborhood[];

    }

    private Neighborhood[] m_neighborhoods;
    private Dictionary<string, int> m_prices = new Dictionary<string, int>();
    
    public bool IsJobTypeAvailable(JobType type)
    {
        // True as soon as one unlocked neighborhood's JobDispatcher counts at least one job of the
        // type; locked neighborhoods are ignored.
        foreach (Neighborhood neigh in m_neighborhoods)
        {
            if (neigh.unlocked)
            {
                JobDispatcher dispatch = neigh.GetComponent<JobDispatcher>();
                if(dispatch && dispatch.GetCountForType(type) > 0)
                    return true;
            }
        }
        return false;
    }

    public int GetPrice(string id)
    {
        if (m_prices != null && m_prices.ContainsKey(id))
        {
            return m_prices[id];
        }
        return 0;
    }

    /// <summary>
    /// Takes the studs only when HasStuds accepts the price; an id missing from the map costs 0.
    /// </summary>
    public bool PurchaseNeighborhood(string id)
    {
        int price = GetPrice(id);
        if(SingletonBehaviour<User>.instance.HasStuds(price))
        {
            SingletonBehaviour<User>.instance.RemoveStuds(price);
            return true;
        }
        return false;
    }

    public static Dictionary<string,int> Load(TextAsset asset)
	{
		if(null != asset)
		{
			using (StreamReader reader = new StreamReader(new MemoryStream(asset.bytes)))
			{
				// The root name given here overrides the class attribute with the same element
				// name.
				XmlRootAttribute xRoot = new XmlRootAttribute();
		        xRoot.ElementName = "NeigborhoodCost";
		        xRoot.IsNullable = true;
				
				XmlSerializer serializer = new XmlSerializer(typeof(Neighborhoods),xRoot);
				Neighborhoods loadedData = (Neighborhoods)serializer.Deserialize(reader);
				
				Dictionary<string, int> d = new Dictionary<string, int>();
				
                foreach ( NeighborhoodData data in loadedData.neighborhoods)
				{
					// A repeated id in the XML makes Add throw.
					d.Add(data.ID, data.Price);
				}
				return d;
			}
		}
		
	    return null;
	}
}
