/*
 * Runs a 360° panorama view. A click or tap on an object tagged POI360 opens its matching sphere,
 * and mouse drags or touch moves then turn the Camera360 camera. Input adds to yaw and pitch
 * velocities, which decay each frame to give inertia. Pitch is held within 80 degrees either side
 * of level. Desactive360 clears the active flag so another POI can be picked.
 */
using UnityEngine;

public class Sphere360 : MonoBehaviour
{	
	/// <summary>
	/// True once a POI has been opened; while set, clicks and taps do not pick another POI.
	/// </summary>
	private bool m_b360IsActive;
	public float m_fHorizontalSpeed = 0.8f;
	public float m_fVerticalSpeed = 0.8f;
	/// <summary>
	/// Yaw and pitch speeds in degrees per frame, fed by input and decayed in Update.
	/// </summary>
	private float m_fHorizontalVelocity;
	private float m_fVerticalVelocity;
	private Camera m_cam360Camera;

	void Start ()
	{
		m_b360IsActive = false;
		m_fHorizontalVelocity = 0.0f;
		m_fVerticalVelocity = 0.0f;
		// Start needs an object named Camera360 that has a Camera component.
		m_cam360Camera = GameObject.Find("Camera360").GetComponent<Camera>();
	}

	void Update ()
	{
		// inertia
		m_fHorizontalVelocity *= 0.93f;
		// Each frame keeps 93% of the speed, so a flick fades out; after 30 frames about 11%
		// remains.
		m_fVerticalVelocity *= 0.93f;
		
		//Detection d'un clic souris
		if(Input.GetMouseButtonDown(0)&&!m_b360IsActive)
		{
			RaycastHit rhLastHitInfo = new RaycastHit();
			// The ray goes from the main camera through the cursor, and only a hit on a
			// POI360-tagged object opens the panorama.
			bool didHit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition),out rhLastHitInfo);
			if(didHit&&rhLastHitInfo.transform.gameObject.tag=="POI360")
			{
				Active360(rhLastHitInfo);				
			}
		}

		/////// DESKTOP ///////
		/////// Rotation de l'image sphérique	///////
		if(Input.GetMouseButton(0))
		{
			// Axis deltas are added to the velocities rather than applied as rotation, which gives
			// the inertia.
			float motionDeltaX = Input.GetAxis("Mouse X") * m_fHorizontalSpeed;
			float motionDeltaY = Input.GetAxis("Mouse Y") * m_fVerticalSpeed;
			m_fHorizontalVelocity += motionDeltaX/10.0f;
			m_fVerticalVelocity += motionDeltaY/10.0f;
		}
		
		/////// MOBILE ///////
		/////// Rotation de l'image sphérique	///////
		if(Input.touchCount>0)
		{
			if(Input.GetTouch(0).phase==TouchPhase.Began&&!m_b360IsActive)
			{
				RaycastHit rhLastHitInfo = new RaycastHit();
				bool didHit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position),out rhLastHitInfo);
				if(didHit &&rhLastHitInfo.transform.gameObject.tag=="POI360")
				{
					Active360(rhLastHitInfo);				
				}
			}
			
			if(Input.GetTouch(0).phase==TouchPhase.Moved)
			{
				// Touch deltas are in pixels, so they get an extra division by 10; e.g. a 50 px
				// move at speed 0.8 adds 0.4 degrees per frame.
				float motionDeltaX = Input.GetTouch(0).deltaPosition.x * (m_fHorizontalSpeed/10.0f);
				float motionDeltaY = Input.GetTouch(0).deltaPosition.y * (m_fVerticalSpeed/10.0f);
				m_fHorizontalVelocity += motionDeltaX/10.0f;
				m_fVerticalVelocity += motionDeltaY/10.0f;
			}
		}

		// Pitch from eulerAngles lies in 0 to 360. Values between 80 and 120 snap back to 80 and
		// drop vertical speed while yaw still turns; e.g. 85 becomes 80.
		if(m_cam360Camera.transform.rotation.eulerAngles.x > 80)
		{
			if(m_cam360Camera.transform.rotation.eulerAngles.x < 120)
			{
				m_cam360Camera.transform.rotation = Quaternion.Euler(80,m_cam360Camera.transform.rotation.eulerAngles.y-m_fHorizontalVelocity,0);
				m_fVerticalVelocity = 0.0f;
				return;
			}
		}
		
		// Values between 120 and 280 snap to 280, so pitch stays within 80 degrees of level.
		if(m_cam360Camera.transform.rotation.eulerAngles.x < 280)
		{
			if(m_cam360Camera.transform.rotation.eulerAngles.x > 120)
			{
				m_cam360Camera.transform.rotation = Quaternion.Euler(280,m_cam360Camera.transform.rotation.eulerAngles.y-m_fHorizontalVelocity,0);
				m_fVerticalVelocity = 0.0f;
				return;
			}
		}

		// Pitch adds the vertical velocity and yaw subtracts the horizontal one, so a rightward
		// drag lowers yaw; roll is forced to 0.
		m_cam360Camera.transform.rotation = Quaternion.Euler(m_cam360Camera.transform.rotation.eulerAngles.x + m_fVerticalVelocity,m_cam360Camera.transform.rotation.eulerAngles.y-m_fHorizontalVelocity,0);
	}
	
	/// <summary>
	/// Désactive la vue 360°
	/// </summary>
	public void Desactive360()
	{
		// Only clears the flag; sphere visibility and camera rotation stay as they are.
		m_b360IsActive = false;
	}

	/// <summary>
	/// Active la vue 360°.
	/// </summary>
	/// <param name='_rhLastHitInfo'>
	/// Infos sur le clic utilisateur.
	/// </param>
	private void Active360(RaycastHit _rhLastHitInfo)
	{
		//Trouve toutes les cams sphériques de la scene et enleve le render et lensflare du POI
		GameObject[] lstGameObjects = GameObject.FindGameObjectsWithTag("Sphere360");
		// Hides every Sphere360-tagged object and its child lens flare, then shows only the one
		// named after the clicked POI plus _sphere.
		foreach(GameObject obj in lstGameObjects)
		{
			obj.GetComponent<Renderer>().enabled = false;
			obj.GetComponentInChildren<LensFlare>().enabled = false;
		}
		
		//Affiche le render et le lensflare de la cam spherique cliquée.
		GameObject.Find(_rhLastHitInfo.transform.gameObject.name+"_sphere").GetComponent<Renderer>().enabled = true;
		GameObject.Find(_rhLastHitInfo.transform.gameObject.name+"_sphere").GetComponentInChildren<LensFlare>().enabled = true;
		
		//Initialise valeurs pour prochaine rotation
		m_b360IsActive = true;
		// Each opening starts facing forward with no leftover spin, then asks the GUI manager to
		// fade from the building view to the panorama.
		m_cam360Camera.transform.rotation = Quaternion.Euler(0,0,0);
		m_fHorizontalVelocity = 0.0f;
		m_fVerticalVelocity = 0.0f;

		GUIManager.ms_gumInstance.LaunchFadeFromBuildingTo360();
	}
}
