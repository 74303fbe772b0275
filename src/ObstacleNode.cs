/// <summary>
/// A node of an obstacle bridge's path (AbstractObstacleBridge.GetNodes). Nothing builds one yet, so it
/// carries no members.
/// </summary>
public class ObstacleNode
{
}
