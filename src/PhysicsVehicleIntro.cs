/*
 * Holds the vehicle kinematic while the intro and outro messages are active, and pins its yaw to
 * the spawn heading every physics step. Until the drive intro completes, it swaps the Wing lift
 * coefficient for an intro value. On CompleteDriveIntro it restores lift, re-enables crashes and
 * removes itself, which ends the yaw lock.
 */
using UnityEngine;

public class PhysicsVehicleIntro : MonoBehaviour {

    public float introLiftCoefficient = -25.0f;

    private float yaw;
    private float liftCoefficient;
	
	void Awake () 
    {
        Messenger.AddListener("BeginIntro", DisableVehicle);
        Messenger.AddListener("CompleteIntro", EnableVehicle);

        Messenger.AddListener("BeginOutro", DisableVehicle);
        // Completing the outro keeps the vehicle disabled rather than releasing it.
        Messenger.AddListener("CompleteOutro", DisableVehicle);

        Messenger.AddListener("CompleteDriveIntro", CompleteDriveIntro);

        // The heading is captured once here; FixedUpdate reapplies it for as long as this
        // component exists.
        yaw = transform.rotation.eulerAngles.y;

        Wing wing = GetComponent<Wing>();
        if (null != wing)
        {
            liftCoefficient = wing.liftCoefficient;
            // The original lift is kept in liftCoefficient and written back only in
            // CompleteDriveIntro.
            wing.liftCoefficient = introLiftCoefficient;
        }
	}

    void OnDestroy()
    {
        Messenger.RemoveListener("BeginIntro", DisableVehicle);
        Messenger.RemoveListener("CompleteIntro", EnableVehicle);

        Messenger.RemoveListener("BeginOutro", DisableVehicle);
        Messenger.RemoveListener("CompleteOutro", DisableVehicle);

        Messenger.RemoveListener("CompleteDriveIntro", CompleteDriveIntro);
    }
	
	void DisableVehicle()
    {
        rigidbody.isKinematic = true;
        // EnableVehicle does not turn crashes back on; only CompleteDriveIntro does.
        GetComponent<PhysicsVehicleCrash>().enabled = false;
    }

    void EnableVehicle()
    {
        rigidbody.isKinematic = false;
        // Releases the vehicle with a launch speed of 10 units per second along its forward axis.
        rigidbody.velocity = transform.forward * 10;     
    }

    void FixedUpdate()
    {
        // Only the yaw is overwritten, so pitch and roll stay free under physics.
        Vector3 euler = transform.rotation.eulerAngles;
        euler.y = yaw;
        transform.rotation = Quaternion.Euler(euler);
    }

    void CompleteDriveIntro()
    {
        GetComponent<PhysicsVehicleCrash>().enabled = true;
        
        Wing wing = GetComponent<Wing>();
        if (null != wing)
        {
            wing.liftCoefficient = liftCoefficient;
        }

        // Destroys only this component, which runs OnDestroy and unsubscribes every listener.
        Destroy(this);
    }
}
