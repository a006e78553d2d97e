/*
 * Keeps two ambient colours and lets static calls set RenderSettings.ambientSkyColor through the
 * first instance to start. Later instances disable themselves. The setters need that Start to have
 * run, because ms_singleton is null before it.
 */
using UnityEngine;

public class AmbientManager : MonoBehaviour {
	
	public Color m_colBuildingAmbient;
	public Color m_colApptAmbient;
	
	private static AmbientManager ms_singleton = null;

	void Start() {
		if(ms_singleton == null) {
			ms_singleton = this;
		} else {
			Debug.Log("AmbientManager.cs (Start) on gameobject '" + this.gameObject.name + "' : A singleton already exists on gameobject '" + ms_singleton.gameObject.name + "'. Disabling duplicate.");
			this.enabled = false;
		}
	}

	public static void setBuildingAmbient() {
		RenderSettings.ambientSkyColor = ms_singleton.m_colBuildingAmbient;
	}
	
	public static void setApptAmbient() {
		RenderSettings.ambientSkyColor = ms_singleton.m_colApptAmbient;
	}
}
