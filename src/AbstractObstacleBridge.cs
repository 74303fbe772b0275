/*
 * Abstract MonoBehaviour base that finds or adds an ITweenObstacle for a player and returns
 * ObstacleNode arrays.
 */
using UnityEngine;

public abstract class AbstractObstacleBridge : MonoBehaviour
{
    
    public abstract ITweenObstacle GetObstacleComponent(Collider playerCollider);

    public abstract ITweenObstacle AddObstacleComponent(GameObject player);

    public abstract ObstacleNode[] GetNodes();
    
}
