// Stand-in for NGUI's UIEventTrigger: a press on its widget runs onPress, letting go runs onRelease.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	private void OnPress(bool pressed)
	{
		EventDelegate.Execute(pressed ? onPress : onRelease);
	}
}
