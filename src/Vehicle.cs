/*
 * Defines the categories a vehicle component is tagged with and maps a category string from data
 * to one of them, ignoring case.
 */
using UnityEngine;


public class Vehicle : MonoBehaviour
{
    /// <summary>
    /// Declaration order fixes each member's integer value (Land 0 through RailTrailerEnd 8), and
    /// VehicleFactory uses those values as list indices, so reordering shifts its lookups.
    /// </summary>
    public enum Type
    {
        Land,
        Fly,
        Water,
        LandTrailer,
        Rail,
        RailTrailer,
        Snow,
        Extra,
		RailTrailerEnd
    }

    public Type type;

    public static Vehicle.Type GetTypeFromLevelName(string category)
    {
        switch (category.ToLower())
        {
            // Any unrecognized text falls through to Land; a null category throws at ToLower
            // before any case is reached.
            default:
            case "land": 
                return Vehicle.Type.Land;
            case "fly": 
                return Vehicle.Type.Fly;
            case "water":
                return Vehicle.Type.Water;
            case "landtrailer":
                return Vehicle.Type.LandTrailer;
            case "rail": 
                return Vehicle.Type.Rail;
            case "railtrailer":
                return Vehicle.Type.RailTrailer;
            case "snow":
                return Vehicle.Type.Snow;
            case "extra": 
                return Vehicle.Type.Extra;
            case "railtrailerend":
                return Vehicle.Type.RailTrailerEnd;
        }
    }
}
