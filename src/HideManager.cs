/*
 * Moves tagged scene objects below ground and back with iTween, and brings a second group of
 * objects back only after the first group has finished moving. The MonoBehaviour copies its
 * inspector settings into static fields in Start and wraps every object tagged "Hide" or
 * "TraficManager" in a HIDE_ELEMENT, and the static showHide and hideHide then drive those
 * elements. Each element reads the static timing values and sends its tween callbacks to the
 * manager's GameObject, where incrHide counts finished shows and disable deactivates objects.
 * Start must have run before showHide or hideHide do anything.
 */
using UnityEngine;
using System.Collections.Generic;

// Script object class containing info on object to hide
[System.Serializable]
public class HIDE_ELEMENT
{
	/// <summary>
	/// Built in the constructor from the object name plus a random number; StopByName uses it to
	/// cancel this element's running tween before a new one starts.
	/// </summary>
	private string      m_striTweenName;    // Unique iTween name
	private GameObject  m_goHide;           // GameObject to hide

	/// <summary>
	/// The shown position is where the object stood when it was wrapped; the hidden one keeps its x
	/// and z but takes a fixed negative y.
	/// </summary>
	private Vector3     m_v3fShownPos;      // shown and hidden position of hide object
	private Vector3     m_v3fHiddenPos;     //

	// Constructor
	public HIDE_ELEMENT(GameObject _goHide)
	{
		// Init informations
		if(_goHide != null)
		{
			m_goHide = _goHide;
            // Random.Range with int arguments excludes the upper bound, so the suffix lies between
            // 1 and 65534.
            m_striTweenName = m_goHide.name + "_" + Random.Range(1, 65535);
			Bounds _bdsBoundsHide = CustomTools.getBounds(m_goHide);

			m_v3fShownPos  = m_v3fHiddenPos = m_goHide.transform.position;
			// The hidden y is absolute, not an offset: an object 4 units tall goes to y = -6
			// whatever height it started at.
			m_v3fHiddenPos.y = - (_bdsBoundsHide.size.y * 1.5f);
		}
		else
		{
			Debug.LogWarning("HIDE_ELEMENT class (Constructor) : Invalid gameobject.");
		}
	}

	// Show 3D mesh
	public void show(bool _bHideTrafic, bool _bImmediate = false)
	{
		// Immediate shows snap into place; a counted show still reports to incrHide at once, so
		// the second group is released just as it would be after a tween.
		if(_bImmediate)
		{
            m_goHide.transform.position = m_v3fShownPos;

			if(!_bHideTrafic)
			{
				HideManager.m_goHideContainer.SendMessage("incrHide");
			}
		}
		else
		{
			// Animated shows run only for the counted group; with _bHideTrafic set and _bImmediate
			// false this method changes nothing.
			if(!_bHideTrafic)
			{
				iTween.StopByName(m_striTweenName);

				// On completion iTween calls incrHide on the manager object, so each element is
				// counted only once its random delay and its move are over.
				iTween.MoveTo(m_goHide, iTween.Hash(
					"name"              , m_striTweenName,
					"position"          , m_v3fShownPos,
					"delay"             , Random.Range(0.0f, HideManager.m_fDelay),
					"easetype"          , "easeInOutSine",
					"time"              , HideManager.m_fDisappear,
                    "onComplete"        , "incrHide",
                    "onCompleteTarget"  , HideManager.m_goHideContainer));
			}
		}
	}

	// Hide 3D mesh
	public void hide(bool _bDisableAfter, bool _bImmediate = false)
	{
		if(_bImmediate)
		{
            m_goHide.transform.position = m_v3fHiddenPos;

			if(_bDisableAfter)
			{
				disable();
			}
			return;
		}

		// Stopping the element's previous tween first keeps a pending show from moving the object
		// against this hide.
		iTween.StopByName(m_striTweenName);

		if(_bDisableAfter)
		{
			// The callback goes to HideManager.disable on the manager object with this GameObject
			// as its argument, so the object is deactivated only after reaching the hidden
			// position.
			iTween.MoveTo(m_goHide, iTween.Hash(
				"name"              ,  m_striTweenName,
				"position"          ,  m_v3fHiddenPos,
				"delay"             ,  Random.Range(0.0f, HideManager.m_fDelay),
				"easetype"          ,  "easeInOutSine",
				"time"              ,  HideManager.m_fDisappear,
				"onComplete"        ,  "disable",
				"onCompleteParams"  ,  m_goHide,
				"onCompleteTarget"  ,  HideManager.m_goHideContainer));
		}
		else
		{
			iTween.MoveTo(m_goHide, iTween.Hash(
				"name"  ,  m_striTweenName,
				"position",  m_v3fHiddenPos,
				"delay", Random.Range(0.0f, HideManager.m_fDelay),
				"easetype",  "easeInOutSine",
				"time",  HideManager.m_fDisappear));
		}
	}

	// enable
	public void enable()
	{
		m_goHide.SetActive(true);
	}

	// disable
	public void disable()
	{
		m_goHide.SetActive(false);
	}


	// Is GO enabled ?
	public bool enabled()
	{
		// activeInHierarchy is also false when a parent is inactive, so showHide may call enable
		// on an object that is itself already active.
		return m_goHide.activeInHierarchy;
	}
}


public class HideManager : MonoBehaviour
{
	// Public params
	public float m_fDisappearTime       = 3.0f;                         // Disappear duration
	public float m_fDisappearMaxDelay   = 2.0f;                         // Max delay before object disappear
    public bool  m_bDisableAfterHide    = true;                         // Disable hided object ?
    public bool  m_bHideAtStart         = true;                         // Do hide at start of scene ?

    // Shared values
	public static float                 m_fDisappear;                         // Disappear duration
	public static float                 m_fDelay;                             // Max delay before object disappear
    public static bool                  m_bDisableAfter     = true;           // Disable hided object ?
    public static bool                  ms_bStartHide       = true;           // Do hide at start of scene ?

    public static GameObject            m_goHideContainer;                    // HideManager instance

    private static int                  m_iNbrHideShowed;                     // Trafic hide counter


    private static List<HIDE_ELEMENT>   m_lstHides;             // List of hided objects
    private static List<HIDE_ELEMENT>   m_lstHidesTrafic;       // List of hided objects managed by TraficManager

    private static Vector3              m_v3fCamPos;


	// Start is used to initialize any variables or game state
	void Start()
	{
        // The static container marks an existing instance; a second HideManager only logs an error
        // and leaves the shared state untouched.
        if (m_goHideContainer == null)
        {
            m_goHideContainer = gameObject;

            // init
            m_fDisappear    = (m_fDisappearTime >= 0.0f ? m_fDisappearTime : 0.0f);
            // Negative inspector values clamp to zero; a delay of -1 becomes 0, so every element
            // starts moving at once.
            m_fDelay        = (m_fDisappearMaxDelay >= 0.0f ? m_fDisappearMaxDelay : 0.0f);
            m_bDisableAfter = m_bDisableAfterHide;
            ms_bStartHide   = m_bHideAtStart;

            m_lstHides      = new List<HIDE_ELEMENT>();
            m_lstHidesTrafic= new List<HIDE_ELEMENT>();
            m_iNbrHideShowed = 0;

            gatherHides();
        }
        else
        {
            Debug.LogError("HideManager.cs (Start) : HideManager is supposed to be a singleton. Only one instance of the script should exist.");
        }
		
	}


	// Search for hides
	static void gatherHides()
	{
		// Get all objects to be managed
		GameObject[] goHides = GameObject.FindGameObjectsWithTag("Hide");

		// Bounds and both positions of each wrapped object are fixed at this moment, from where it
		// stands when Start runs.
		foreach(GameObject go in goHides)
		{
			m_lstHides.Add(new HIDE_ELEMENT(go));
        }

        // Objects tagged "TraficManager" form the second group: shown only through incrHide and
        // always hidden immediately by hideHide.
        goHides = GameObject.FindGameObjectsWithTag("TraficManager");

        foreach (GameObject go in goHides)
        {
            m_lstHidesTrafic.Add(new HIDE_ELEMENT(go));
        }
    }


    // Show hide
    public static void showHide(bool _bImmediate = false)
    {
        // The null check makes the call do nothing before Start has built the lists.
        if (m_lstHides != null)
        {
            // Resetting the counter lets incrHide count this round of shows from zero.
            m_iNbrHideShowed = 0;

            foreach (HIDE_ELEMENT hide in m_lstHides)
            {
                // Objects deactivated by an earlier hide are reactivated so they are visible while
                // they move back up.
                if (!hide.enabled())
                {
                    hide.enable();
                }
                hide.show(false, _bImmediate);
            }
        }
    }

    public static void hideHide(bool _bImmediate = false)
    {
        if (m_lstHides != null)
        {
            foreach (HIDE_ELEMENT hide in m_lstHides)
            {
                hide.hide(m_bDisableAfter, _bImmediate);
            }

            // The second group is snapped down and deactivated at once, with no delay and
            // regardless of m_bDisableAfter.
            foreach (HIDE_ELEMENT hideTrafic in m_lstHidesTrafic)
            {
                hideTrafic.hide(true, true);
            }
        }
    }

    // Disable the gameobject that needs to fade
    public void disable(GameObject _goHide)
    {
        // Target of the delayed hide callback; the object arrives through onCompleteParams.
        _goHide.SetActive(false);
    }


    // Show trafic (coutiner for hide show)
    public void incrHide()
    {
        m_iNbrHideShowed++;
        // Example: with three "Hide" objects, the third finished show enables the second group and
        // sets the counter back to 0. With no "Hide" objects showHide never leads here, so the
        // second group stays hidden.
        if (m_iNbrHideShowed == m_lstHides.Count)
        {
            foreach (HIDE_ELEMENT h in m_lstHidesTrafic)
            {
                h.enable();
                // show(true, true) only puts back the saved shown position, with no tween and no
                // call back to this method.
                h.show(true, true);
            }
            m_iNbrHideShowed = 0;
        }
    }
}
