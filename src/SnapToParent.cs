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
			// The sprite goes where the GUI camera shows the parent's screen point in the main
			// camera, as far in front of the GUI camera as the parent is in front of the main one.
			transform.position = _cam.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(transform.parent.position));
		}
	}
}
