using UnityEngine;

public class SkyCam : MonoBehaviour
{
	public Transform m_trsLinkedCam;
	
	private float m_fCurRotation;	// in degrees
	public float m_fRotationBySecond = 0.4f;	// in degrees by second
	
	// Use this for initialization
	void Start ()
	{
		// if we don't have a camera to link the skybox to
		if(m_trsLinkedCam == null &&
			Camera.main != null
		)
		{
			m_trsLinkedCam = Camera.main.transform;
		}

		if(m_trsLinkedCam == null)
		{
			Debug.LogError("SkyCam.cs (Start) : No cam to link the skycam to. Deactivating script.");
			this.enabled = false;
			return;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		m_fCurRotation += m_fRotationBySecond * Time.deltaTime;
		
		// clamp values between 0 and 360
		if(m_fCurRotation > 360)
		{
			m_fCurRotation -= 360;
		}
		else if(m_fCurRotation < 0)
		{
			m_fCurRotation += 360;
		}
		
		transform.rotation = Quaternion.Euler(m_trsLinkedCam.rotation.eulerAngles.x, m_trsLinkedCam.rotation.eulerAngles.y + m_fCurRotation, 0.0f);
	}
}
