// Stand-in for NGUI's UIButton: a tap on its widget (OnClick) runs its onClick list while the button is enabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}
}
