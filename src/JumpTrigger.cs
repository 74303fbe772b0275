/*
 * Broadcasts "JumpTrigger" with true whenever OnClick is invoked on this object.
 */
using UnityEngine;

public class JumpTrigger : MonoBehaviour 
{
    void OnClick()
    {
        Messenger<bool>.Broadcast("JumpTrigger", true);
    }
}
