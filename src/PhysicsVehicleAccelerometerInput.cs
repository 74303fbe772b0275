/*
 * Steers the vehicle by tilting the device sideways. The reading is smoothed over frames and can
 * be blended with the road controller's target direction.
 */
using UnityEngine;

[RequireComponent(typeof(PhysicsVehicle))]
[RequireComponent(typeof(PhysicsVehicleRoadController))]
public class PhysicsVehicleAccelerometerInput : Accelerometer {

    public float maxAngle = 30;
    public float smooth = 10;
    public float assistance = 0.0f;

    private float lastAcceleration = 0f;

    PhysicsVehicleRoadController m_roadController;
    PhysicsVehicle m_vehicle;

    void Awake()
    {
        m_roadController = this.gameObject.GetComponent(typeof(PhysicsVehicleRoadController)) as PhysicsVehicleRoadController;
        m_vehicle = GetComponent(typeof(PhysicsVehicle)) as PhysicsVehicle;
    }

    void OnDisable()
    {
        // Zeroes steering so the vehicle does not hold the last tilt value while this input is
        // off.
        m_vehicle.steering = 0;
    }

    void Update()
    {
        assistance = Mathf.Clamp01(assistance);

        float acceleration = Input.acceleration.x;
        // With maxAngle 30 the tilt is clamped to ±0.3, and the next line scales it by 10/3, so
        // 0.3 gives 1 and 0.15 gives 0.5; any positive maxAngle maps to -1..1.
        acceleration = Mathf.Clamp(acceleration, -maxAngle * 0.01f, maxAngle * 0.01f);
        float accel = acceleration * 10 / (maxAngle * 0.1f);  // -1~+1
        // Mathf.Lerp clamps t to 0..1, so smooth 10 at 0.02 s per frame moves a fifth of the way;
        // at smooth*deltaTime ≥ 1 there is no smoothing.
        accel = Mathf.Lerp(lastAcceleration, accel, smooth * Time.deltaTime);
        // An assistance of 0 is pure tilt and 1 is pure road following; the dot product is
        // positive when the target direction points to the vehicle's right.
        m_vehicle.steering = accel * (1f - assistance) + Vector3.Dot(m_roadController.targetDirection, transform.right) * assistance;
        lastAcceleration = accel;
    }
}
