// Stand-in for NGUI's UIWidget, the base of its drawn widgets: it holds its alpha and draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
}
