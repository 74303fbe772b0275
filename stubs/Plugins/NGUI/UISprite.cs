// Stand-in for NGUI's UISprite: it holds its atlas, sprite name and tint and draws nothing.
using UnityEngine;

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName = string.Empty;
	public Color color = Color.white;

	/// <summary>Sizes the widget to its sprite's pixels; there are no pixels here.</summary>
	public void MakePixelPerfect() { }
}
