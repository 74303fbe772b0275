// Stand-in for the NGUI widgets the scripts use; they hold their values and draw nothing.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = string.Empty;
	public Color color = Color.white;
}

public class UISlider : MonoBehaviour
{
	public float sliderValue;
}

public class UITexture : MonoBehaviour
{
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	public int width = 100;
}

/// <summary>A reference atlas points at its replacement; the scripts set the replacement and its pixel size.</summary>
public class UIAtlas : MonoBehaviour
{
	public UIAtlas replacement;
	public float pixelSize = 1f;
}

public class UIFont : MonoBehaviour
{
	public UIFont replacement;
}
