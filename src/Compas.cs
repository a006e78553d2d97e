using UnityEngine;
using UnityEngine.UI;

//############################################################################
// Description : script in charge of rotating an ui 'rotator' to replicate/mimic
// the behaviour of an object rotating over terrain, like a compass/compas
public class Compas : MonoBehaviour
{
    public  Transform       m_trsNorth;                // The object pivot. Used to monitor a direction
	public	RectTransform	m_rtrsArrow;				// The arrow UI object to contain the compas icon

    private static float    ms_fCompasAngle;

    // The compas preview
    private static Vector3  ms_v3fNorthDirection;
    private static Vector3  ms_v3fCamForward;
    private static Rect     ms_recCompasCircle;

    // Singleton
    private static Compas   ms_singleton;
    //------------------------------------------------------------------------
    // Monobehaviour
    private void Start()
    {
        if(ms_singleton == null)
        {
	        if(m_trsNorth != null)
	        {
	            if(m_rtrsArrow != null)
	            {
                    ms_fCompasAngle = 0;
					ms_singleton = this;
	            }
				else
				{
					Debug.LogError("Compas.cs (Start) on gameobject '"+gameObject.name
						+"' : No arrow object defined. Script will be useless and therefore, disabled.");
					enabled = false;
				}
            }
			else
			{
				Debug.LogError("Compas.cs (Start) on gameobject '"+gameObject.name
					+"' : No north object defined. Script will be useless and therefore, disabled.");
				enabled = false;
			}
		}
		else
		{
			Debug.LogError("Compas.cs (Start) on gameobject '"+gameObject.name
				+"' :This script is a singleton, and is already instanced on gameobject '"
				+ms_singleton.gameObject.name+"'. Script will be useless and therefore, disabled.");
			enabled = false;
		}
    }

	//------------------------------------------------------------------------
	//
	private void Update()
	{
        ms_v3fCamForward = CameraMovements.m_singleton.transform.forward;
        ms_v3fCamForward.y = 0.0f;

        ms_v3fNorthDirection = m_trsNorth.position;
        ms_v3fNorthDirection.y = 0.0f;

        ms_fCompasAngle = Vector3.Angle(ms_v3fNorthDirection, ms_v3fCamForward)
                            * ((Vector3.Cross(ms_v3fNorthDirection, ms_v3fCamForward).y > 0) ? 1.0f : -1.0f);

        m_rtrsArrow.rotation = Quaternion.Euler(0.0f, 0.0f, ms_fCompasAngle);
    }

    //------------------------------------------------------------------------
    // Statics
    public static Vector3 getNorthDirection()
    {
        return ms_singleton != null ? ms_singleton.m_trsNorth.position : Vector3.zero;
    }

    //--------------------------------------------------------------------------
    //
    public static void setVisible(bool _bIsVisible)
    {
        // As this script is a rectTransform based one,
        // we have to go for the funny gameObject setting
        if(ms_singleton != null)
        {
            ms_singleton.gameObject.SetActive(_bIsVisible);
        }
    }
}
