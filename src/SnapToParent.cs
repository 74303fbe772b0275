using UnityEngine;

public class SnapToParent : MonoBehaviour {
	
	Camera _cam;
		
	void Start()
	{
		// Camera.allCameras lists only enabled cameras. If no GUI-layer camera is enabled now,
		// LateUpdate never moves the sprite.
		foreach(Camera c in Camera.allCameras)
		{
			if(c.gameObject.layer == LayerMask.NameToLayer("GUI"))
			{
				_cam = c;
				break;
			}
		}
	}
	
	// Use LateUpdate to ensure the UI sprite is snapped to its movement
	void LateUpdate () {
		if(_cam != null){
			// The result is in viewport units, 0 to 1 across the screen, and is written as a world
			// position.
			transform.position = _cam.ScreenToViewportPoint(_cam.WorldToScreenPoint(transform.parent.position));
		}
	}
}
