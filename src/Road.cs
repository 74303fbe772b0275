using UnityEngine;

/// <summary>
/// A road tile of a district. Traffic and pedestrians are switched on per side of the tile; AgentFactory
/// places agents only on roads that allow them.
/// </summary>
public class Road : MonoBehaviour
{
    /// <summary>
    /// North, east, south and west.
    /// </summary>
    public bool[] traffic = new bool[4];
    public bool[] pedestrians = new bool[4];

    public bool hasTraffic { get { return System.Array.IndexOf(traffic, true) >= 0; } }
    public bool hasPedestrians { get { return System.Array.IndexOf(pedestrians, true) >= 0; } }

    public void SetTrafficEnabled(bool north, bool east, bool south, bool west)
    {
        traffic = new bool[] { north, east, south, west };
    }

    public void SetPedestriansEnabled(bool north, bool east, bool south, bool west)
    {
        pedestrians = new bool[] { north, east, south, west };
    }
}
