/*
 * Drives a loading bar made of a UITexture and a marker. SetProgress clamps progress to 0..1 and
 * applies it as the UV width, the marker offset and the slider value, using the position, UV rect
 * and width that Awake cached.
 */
using UnityEngine;

public class LoadingProgress : MonoBehaviour {
	public GameObject marker;
	public GameObject loadingBar;
	private Vector3 m_markerPosition;
	private UISlider m_slider;
	private UITexture m_texture;
	
	private Rect m_uvs;
	private float m_maxWidth;
	
	void Awake(){
		m_slider = gameObject.GetComponentInChildren<UISlider>();
		m_markerPosition = loadingBar.transform.localPosition;
		m_texture = loadingBar.GetComponent<UITexture>();
		m_uvs = m_texture.uvRect;
		m_maxWidth = loadingBar.GetComponent<UITexture>().width;
		SetProgress(0f);
	}

	/// <summary>
	/// The scrolled UV x reaches the texture only when SetProgress next writes m_uvs.
	/// </summary>
	void FixedUpdate(){ m_uvs.x -= 0.3f * Time.fixedDeltaTime; }
	
	/// <summary>
	/// Sets the progress of the loading bar.
	/// </summary>
	/// <param name="progress">Progress.</param>
	public void SetProgress( float progress ){
		if( m_slider )
		{
			float ratio = Mathf.Clamp01( progress );
			m_uvs.width = ratio;
			m_texture.uvRect = m_uvs;
			float left = m_markerPosition.x + ratio * m_maxWidth;
			marker.transform.localPosition = new Vector3( left, m_markerPosition.y, m_markerPosition.z );
			m_slider.sliderValue = ratio;
		}
	}
}
