/// <summary>
/// An obstacle the player's tween meets; AbstractObstacleBridge hands these out. Nothing implements it
/// yet, so it carries no members.
/// </summary>
public interface ITweenObstacle
{
}
