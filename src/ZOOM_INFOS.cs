using UnityEngine;
using System.Collections.Generic;
using System.Reflection;

// Custom types for height and distance to pivot
[System.Serializable]
public class ZOOM_INFOS
{
    public ZOOM_VALUE   m_eZoomValue;                                   // The concerned zoom
    public bool         m_bDisplaySurroundings = false;                 // Whether or not to display surroundings
    public bool         m_bDisplayPOI       = false;                    // Whether or not to display POIs
    public bool         m_bDisplayLayers    = false;                    // Display layers attached to the globe when zooming
    public bool         m_bDisplayTrafic    = false;                    // Whether or not to display trafic
    public float        m_fZoomDistance     = 0.0f;                     // The distance must be > 0
    public float        m_fStartHeight      = 0.0f;                     // The height at which the user will start when clicking on the zoom button
	public float		m_fInertia 			= 0.1f; 					// The inertia on horizontal and vertical axis for the "Drag" method
	public float 		m_fDamping			= 0.1f; 					// The damping force on horizontal and vertical axis for the "Drag" method
	public float        m_fTransitionTime;                              // The time duration to go to the next zoom
	public float        m_fHorizontalSpeed;                             // The speed of the camera on horizontal axis
	public float        m_fVerticalSpeed;                               // The speed of the camera on vertical axis
	public GameObject   m_goRefCam			= null;						// The object which may contain effects to apply when changing zoom
    public GameObject   m_goWatchbox        = null;                     // The watchbox to display the context of the zoom to the user

    private bool        m_bHorizontalClamp = false;
    private bool        m_bVerticalClamp = false;

    public Vector2      m_v2fHorizontalClamp = Vector2.zero;        // Clamp to camera movement, if min equals max, no 'clampage'
	public Vector2 		m_v2fVerticalClamp = new Vector2(-45.0f, 70.0f); // Clamp to camera movement (Y axis), if min equals max, no 'clampage'

    // Private members
	private	Component[] m_acomRefCamComponents;
	private List<Component> 	m_lstcomToAdd;

    // Constructor
    public ZOOM_INFOS(
        ZOOM_VALUE _eZoomValue,
        float _fDistanceToPivot,
        float _fStartHeight,
        bool _bDisplaySurroundings = false,
        bool _bDisplayPOI = false,
        bool    _bDisplayLayers = false,
        bool _bDisplayTrafic = false,
        float _fTransitionTime = 3.0f,
        float _fHorizontalSpeed = 10.0f,
        float _fVerticalSpeed = 10.0f
    )
	{
        m_eZoomValue         = _eZoomValue;
        m_fZoomDistance      = _fDistanceToPivot;
        m_fStartHeight       = _fStartHeight;
        m_bDisplaySurroundings  = _bDisplaySurroundings;
        m_bDisplayPOI           = _bDisplayPOI;
        m_bDisplayLayers        = _bDisplayLayers;
        m_bDisplayTrafic        = _bDisplayTrafic;
        m_fTransitionTime       = _fTransitionTime;
        m_fHorizontalSpeed	    = _fHorizontalSpeed;
        m_fVerticalSpeed        = _fVerticalSpeed;
    }


    //--------------------------------------------------------------------------
    // Check that the value are acceptable
    public bool validate(Transform _trsPivot)
	{
        if(  m_eZoomValue               < ZOOM_VALUE.MAX_ZOOM
          && m_fTransitionTime          > 0.0f
          && m_fHorizontalSpeed         > 0.0f
          && m_fVerticalSpeed           > 0.0f
          && m_fZoomDistance            > 0.0f        )
        {
            checkClamp(ref m_bHorizontalClamp, ref m_v2fHorizontalClamp);
            checkClamp(ref m_bVerticalClamp, ref m_v2fVerticalClamp);
            return true;
        }

        return false;
    }

    //--------------------------------------------------------------------------
    //
    private void checkClamp(ref bool _bMustClamp, ref Vector2 _v2fClampToCheck)
    {
        // We consider that a clamp with same min and max values
        // means that there is no clamp to apply
        _bMustClamp = (_v2fClampToCheck.x != _v2fClampToCheck.y);
        if(_bMustClamp == true && (_v2fClampToCheck.x > _v2fClampToCheck.y))
        {
            float fTemp = _v2fClampToCheck.x;
            _v2fClampToCheck.x = _v2fClampToCheck.y;
            _v2fClampToCheck.y = fTemp;
        }
    }

    //--------------------------------------------------------------------------
    // Get horizontal clamp state
    public bool mustHClamp()
    {
        return m_bHorizontalClamp;
    }

    //--------------------------------------------------------------------------
    // Get vertical clamp state
    public bool mustVClamp()
    {
        return m_bVerticalClamp;
    }

    //--------------------------------------------------------------------------
    // Set up the effects on the camera
	public void activateEffects(GameObject _goCam)
	{
		if(m_goRefCam != null)
		{
			m_acomRefCamComponents = m_goRefCam.GetComponents<Component>();
			
			foreach(Component comRef in m_acomRefCamComponents)
			{
				// Checking if it's not a 'bundle' component
				if(comRef.GetType()     != typeof(Transform)  
				   &&	comRef.GetType()    != typeof(Camera)
				   &&	comRef.GetType()    != typeof(GUILayer)
				   &&	comRef.GetType()    != typeof(Flare)
				   &&	comRef.GetType()    != typeof(AudioListener)
				   &&	comRef.GetType()    != typeof(Behaviour)
				   &&	comRef.GetType()    != typeof(FlareLayer)
				   )
				{
					// Add it to the camera (if necessary)
					bool    bActivated = true;
					if(typeof(Behaviour).IsInstanceOfType(comRef))
					{
						bActivated = (comRef as Behaviour).enabled;
					}

					if(bActivated)
					{
						Component comNew = _goCam.AddComponent(comRef.GetType());
						FieldInfo[]  afieldRef = comRef.GetType().GetFields();

						// Copy values
						foreach(FieldInfo field in afieldRef)
						{
							field.SetValue(comNew, field.GetValue(comRef));
						}
					}
				}
			}
		}
	}

    //--------------------------------------------------------------------------
    // Remove effects on the camera
    public void deactivateEffects(GameObject _goCam)
	{
		if(m_goRefCam != null)
		{
			m_acomRefCamComponents = m_goRefCam.GetComponents<Component>();

            for(int i = 0 ; i < m_acomRefCamComponents.Length ; ++i)
			{
				// Checking if it's not a 'bundle' component
                Component comRef = m_acomRefCamComponents[i];
				if(comRef.GetType()     != typeof(Transform)  
					&&	comRef.GetType()    != typeof(Camera)
					&&	comRef.GetType()    != typeof(GUILayer)
					&&	comRef.GetType()    != typeof(Flare)
					&&	comRef.GetType()    != typeof(AudioListener)
					&&	comRef.GetType()    != typeof(Behaviour)
					&&	comRef.GetType()    != typeof(FlareLayer)
					)
				{
					// Checking if current camera has such a component
					Component comInCam = _goCam.GetComponent(comRef.GetType());

					// If it's the case, just remove it
					if(comInCam != null)
					{
						UnityEngine.Object.Destroy(comInCam);
					}
				}
			}
		}
    }
}
