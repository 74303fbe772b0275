/*
 * On each left click or tap, spawns a projectile under the cursor and pushes it along the main
 * camera's facing direction with a force of 1000.
 */
using UnityEngine;

public class RagDollController : MonoBehaviour
{

    public float distance;
    public GameObject projectilePrefab;

    private void Start()
    {

    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // For ScreenToWorldPoint, z is the distance in front of the camera, so the projectile
            // appears that far out along the cursor ray.
            Vector3 touchPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
            touchPosition = Camera.main.ScreenToWorldPoint(touchPosition);

            GameObject go = Instantiate(projectilePrefab, touchPosition, Quaternion.identity) as GameObject;
            go.rigidbody.AddForce(Camera.main.transform.forward * 1000);
        }
    }
}
