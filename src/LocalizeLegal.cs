/*
 * Localizes string_id into the GUIText and sets its font size to screen width over four times its
 * starting size, or 5.5 times for Russian.
 */
using UnityEngine;

public class LocalizeLegal : MonoBehaviour {
	
	public string string_id;
	
	void Start () {
		GUIText gt = gameObject.GetComponent<GUIText>();
		
		if(Application.systemLanguage == SystemLanguage.Russian)
		{
			gt.fontSize = (int)(Screen.width / (gt.fontSize * 5.5f) );
		}
		else
		{
			gt.fontSize = Screen.width / (gt.fontSize * 4);
		}
		
		gt.text = Localization.Get(string_id);
	}
}
