/*
 * Fades the scene in from Start and out through Fader, both sharing one CameraFader that is added
 * to the main camera on first use.
 */
using UnityEngine;
using System.Collections;

public class TransitionScene : MonoBehaviour {
	private CameraFader m_fader;

	IEnumerator Start(){
		if( m_fader == null ) m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		if( m_fader )
		{
			m_fader.fade = 1f;
			m_fader.FadeOverDuration( 0f, 1f, true );
		}
		yield return new WaitForSeconds(1f);
	}
	
	public void Fader(){
		if( m_fader == null ) m_fader = Camera.main.gameObject.AddComponent<CameraFader>();
		if( m_fader )
		{
			m_fader.fade = 0f;
			m_fader.FadeOverDuration( 1f, 1f, false );
		}
	}
}
