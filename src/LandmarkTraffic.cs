/*
 * On a DispatchTraffic message, broadcasts its vehicle type to any TrafficSpawner listener.
 */
using UnityEngine;

public class LandmarkTraffic : MonoBehaviour
{
    public Vehicle.Type type;

    void DispatchTraffic()
    {
        Messenger<Vehicle.Type>.Broadcast("TrafficSpawner", type, MessengerMode.DONT_REQUIRE_LISTENER);
    }
}
