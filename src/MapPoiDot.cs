/*
 * Start hides the assigned POI object, and a click released over the dot shows it. With no POI
 * assigned, the script logs a message and disables itself.
 */
using UnityEngine;

public class MapPoiDot : MonoBehaviour {
	
	public GameObject m_goPOIToDisplay;
	
	
	void Start() {
		if(m_goPOIToDisplay != null) {
			m_goPOIToDisplay.SetActive(false);
		} else {
			Debug.Log("MapPointDot.cs (Start) on gameobject '" + this.gameObject.name + "' : No POI content. Dot will be useless. Script deactivated.");
			this.enabled = false;
		}
	}
	
	
	void OnMouseUpAsButton() {
		if(this.enabled) {
			m_goPOIToDisplay.SetActive(true);
		}
	}
}
