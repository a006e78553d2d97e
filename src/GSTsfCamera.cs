/*
 * A plain class, not a MonoBehaviour, so its Start must be called explicitly before
 * getScriptCamera. It caches the CameraMovements component of the main camera; if that component
 * or the camera is missing, it logs an error and getScriptCamera returns null.
 */
using UnityEngine;

public class GSTsfCamera 
{
    private CameraMovements m_scrCamera;

    //--------------------------------------------------------------------------
    //
    public void Start()
    {
        if(Camera.main != null)
        {
            m_scrCamera = Camera.main.GetComponent<CameraMovements>();
            if(m_scrCamera == null)
            {
                Debug.LogError("GSTsfCamera.cs (Start) : Main camera must have a 'CameraMovements' or inherited class component.");
            }
        }
        else
        {
            Debug.LogError("GSTsfCamera.cs (Start) : No main camera in scene.");
        }
    }

    //--------------------------------------------------------------------------
    //
    public CameraMovements getScriptCamera()
    {
        return m_scrCamera;
    }
    
}
