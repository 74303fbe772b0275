// Stand-in for NGUI's UIToggle: a check box or radio button; a change of value calls its onChange list.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
	/// <summary>The toggle whose onChange list is being called.</summary>
	public static UIToggle current;

	public List<EventDelegate> onChange = new List<EventDelegate>();

	private bool m_value;

	public bool value
	{
		get { return m_value; }
		set
		{
			if (m_value == value) return;
			m_value = value;
			UIToggle previous = current;
			current = this;
			EventDelegate.Execute(onChange);
			current = previous;
		}
	}
}
