/*
 * Shows and hides a row of popup buttons indexed by PopupButtonType values. Hide also re-centres
 * the visible buttons around local x zero, while Show and HideWithoutChanges switch one button on
 * or off without moving the others.
 */
using UnityEngine;

/// <summary>
/// Popup button group.
/// </summary>
public class UIPopupButtonGroup : MonoBehaviour
{
    public GameObject[] buttons; // array of buttons
    public float spacing = 200f;
    
    public void ShowAll()
    {
        this.Hide(PopupButtonType.NONE);
    }

    public void Hide(PopupButtonType type)
    {
        int length = this.buttons.Length;
        // Only an in-range type removes a slot from the layout. ShowAll passes NONE, so every
        // button is laid out whenever NONE's value lies outside the array's indexes.
        if ((int)type < this.buttons.Length && (int)type > -1) {
            length--;
        }
        // The start x centres the row. With four buttons and index 1 hidden, length is 3 and
        // xCoord starts at -200 for spacing 200, so the visible buttons sit at -200, 0 and 200.
        float xCoord = -((length-1) * spacing * 0.5f);

        for(int i=0;i<this.buttons.Length;i++)
        {
            if (i == (int)type)
            {
                this.buttons[i].SetActive(false);
            }
            else
            {
                this.buttons[i].SetActive(true);
                Vector3 pos = this.buttons[i].transform.localPosition;
                pos.x = xCoord;
                this.buttons[i].transform.localPosition = pos;
                xCoord += spacing;
            }
        }
    }

    public void Show(PopupButtonType type)
    {
        for(int i=0;i<this.buttons.Length;i++)
        {
            if (i == (int)type)
            {
                this.buttons[i].SetActive(true);
            }
        }
    }

    public void HideWithoutChanges(PopupButtonType type)
    {
        for(int i=0;i<this.buttons.Length;i++)
        {
            if (i == (int)type)
            {
                this.buttons[i].SetActive(false);
            }
        }
    }
}
