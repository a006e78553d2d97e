/*
 * Turns the object each frame to face a camera, the main camera if none is assigned, optionally
 * kept level and given a 90-degree tilt for planes.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
	public Camera m_camToLook;
    private Vector3 m_v3fPosToLookAt;

    public bool m_bConstrainToY = true;
    public bool m_bIsPlane = true;

    // Use this for initialization
    void Start()
    {
        if (m_camToLook == null)
        {
            m_camToLook = Camera.main;
            if(m_camToLook == null)
                Debug.LogError("Billboard (Start) : No camera assigned, and no main camera in scene.");
        }
    }

    // Update is called once per frame
    void Update()
    {
		if(m_camToLook != null)
		{
	        m_v3fPosToLookAt = m_camToLook.transform.position;
	        if (m_bConstrainToY)
	        {
	            // Matching the object's own height keeps the turn around the vertical axis only.
	            m_v3fPosToLookAt.y = transform.position.y;
	        }

	        transform.LookAt(m_v3fPosToLookAt);
	        if (m_bIsPlane)
	        {
	            transform.Rotate(Vector3.right, 90);
	        }
		}
    }
}
