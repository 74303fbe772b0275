/*
 * Keeps another vehicle's engine loop matched to whether it is moving. Awake caches the Movement
 * component and registers an "Engine" source, and Start begins with the idle clip. Each frame,
 * Update picks the car or truck clip pair from type and swaps between the moving and still clips
 * when Movement.maxSpeed crosses 0.5.
 */
using UnityEngine;

public class GenericCarAudio : MonoBehaviour
{
    public enum VehicleType
    {
        Car,
        Truck,
    }

    /// <summary>
    /// Chooses which pair of clips Update uses. Being a public field, it is set per object in the
    /// editor.
    /// </summary>
    public VehicleType type;

    Movement m_movement;
    
    void Awake()
    {
        // Update reads m_movement every frame, so a Movement component must be on this same
        // object.
        m_movement = gameObject.GetComponent<Movement>();
        AudioManager.instance.AddAudioSource(gameObject, "Engine", false);
    }

    void Start()
    {
        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1, false, 0, 20, 128, AudioRolloffMode.Linear, false);
    }

    void Update()
    {
        switch(type)
        {
            case VehicleType.Car :

                // The decision uses maxSpeed, not the measured velocity. A value of 0.6 selects
                // the moving clip, and exactly 0.5 selects the still clip.
                if(m_movement.maxSpeed > 0.5f)
                {
                    // Naming the clip makes this a no-op on most frames. Stop and Play run only on
                    // the frame the wanted clip changes, for example the first frame maxSpeed
                    // rises above 0.5.
                    if(!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop"))
                    {
                        AudioManager.instance.Stop(gameObject, "Engine");
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_moving_loop", 0.5f, true, 1, false, 0, 20, 130, AudioRolloffMode.Linear, false);
                    }
                }
                else
                {
                    if(!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop"))
                    {
                        AudioManager.instance.Stop(gameObject, "Engine");
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_car_still_loop", 0.5f, true, 1, false, 0, 20, 128, AudioRolloffMode.Linear, false);
                    }
                }
            break;
            
            case VehicleType.Truck :

                if(m_movement.maxSpeed > 0.5f)
                {
                    if(!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop"))
                    {
                        AudioManager.instance.Stop(gameObject, "Engine");
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_moving_loop", 0.5f, true, 1, false, 0, 20, 128, AudioRolloffMode.Linear, false);
                    }
                }
                else
                {
                    if(!AudioManager.instance.isPlaying(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop"))
                    {
                        AudioManager.instance.Stop(gameObject, "Engine");
                        AudioManager.instance.Play(gameObject, "Engine", "Sfx_Other_vehicle's_engine_truck_still_loop", 0.5f, true, 1, false, 0, 20, 128, AudioRolloffMode.Linear, false);
                    }
                }
            break;
        }
    }
}
