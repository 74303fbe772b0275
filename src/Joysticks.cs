/*
 * Abstract base exposing a read-only 2D position for subclasses to update.
 */
using UnityEngine;

public abstract class Joysticks : MonoBehaviour {

    protected Vector2 m_position = Vector2.zero;
    public Vector2 Position { get { return m_position; } }
}
