using UnityEngine;

/// <summary>
/// Something the player collects, such as a stud.
/// </summary>
public class Collectable : MonoBehaviour
{
}
