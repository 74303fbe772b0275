/*
 * Shows one of two child buttons, "Left" and "Right", at a time. A touch moving on one half of the
 * screen dims both buttons and brings up the one on the opposite half. A dimmed button has alpha
 * 0.20 and its collider off; the active one is fully opaque with its collider on.
 */
using UnityEngine;

public class SideButtonHandler : MonoBehaviour
{
    GameObject leftButton;
    GameObject rightButton;
    bool enableKey = false;
    float alphaValue = 0.20f;
    string rightSide = "right";
    string leftSide = "left";
    // Use this for initialization
    void Awake()
    {
        leftButton = transform.FindChild("Left").gameObject;
        rightButton = transform.FindChild("Right").gameObject;
        // Only the left button's alpha is set here; the right one keeps its scene value until the
        // first touch moves.
        SetAlpha(1f, leftSide);
    }

    // Update is called once per frame
    void Update()
    {
        int len = Input.touchCount;
        for (int i = 0; i < len; i++)
        {
            Vector2 pos = Input.GetTouch(i).position;
            if (Input.GetTouch(i).phase == TouchPhase.Moved)
            {
                // Touches are handled in order, so when several touches move in one frame, the
                // last one decides which button stays active.
                if (pos.x > Screen.width * 0.5f)
                {
                    ResetUIProperties();
                    SetAlpha(1f, leftSide);
                    // enabled is this component's own flag, which is true whenever Update runs.
                    SetColliderStates(enabled, leftSide);
                }
                else
                {
                    ResetUIProperties();
                    SetAlpha(1f, rightSide);
                    SetColliderStates(enabled, rightSide);
                }
            }
        }
    }

    private void SetColliderStates(bool enabled, string side)
    {
        if (side == leftSide)
        {
            leftButton.GetComponentInChildren<Collider>().enabled = enabled;
        }
        else
        {
            rightButton.GetComponentInChildren<Collider>().enabled = enabled;
        }
    }

    private void SetAlpha(float value, string side)
    {
        if (side == leftSide)
        {
            leftButton.GetComponent<UIWidget>().alpha = value;
        }
        else
        {
            rightButton.GetComponent<UIWidget>().alpha = value;
        }
    }



    private void ResetUIProperties()
    {
        leftButton.GetComponentInChildren<Collider>().enabled = false;
        rightButton.GetComponentInChildren<Collider>().enabled = false;
        leftButton.GetComponent<UIWidget>().alpha = alphaValue;
        rightButton.GetComponent<UIWidget>().alpha = alphaValue;
    }
}
