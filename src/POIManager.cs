/*
 * Keeps a static list of the AIpoi components found on objects tagged "POI" and switches their
 * visibility together, remembering the last state requested. The first instance to start gathers
 * the list; any later instance logs an error and disables itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class POIManager : MonoBehaviour
{

	private static POIManager 		ms_singleton;
    private static List<AIpoi>      ms_lstPOIS;

    private static bool				ms_bIsShown = false;



    /// MONOBEHAVIOURS ==========

    // Use this for initialization
    void Start ()
    {
		// Unity's object-to-bool test is false for null, so the first instance to start takes the
		// role.
		if ( !ms_singleton )
		{
            ms_bIsShown = false;

            gatherPOIS();

            ms_singleton = this;
		}
		else
		{
            Debug.LogError("POIManager.cs (Start) on gameobject " + gameObject.name + "  : POIManager is supposed to be a singleton. Only one instance of the script should exist and there is already one on gameobject " + ms_singleton.gameObject.name + ". Script will be disabled.");
			enabled = false;
		}
    }

	/// =========================


	// Search for POIs
    public static void gatherPOIS()
	{
        // Get all POIs
        ms_lstPOIS = new List<AIpoi>();
        GameObject[] goPOIs = GameObject.FindGameObjectsWithTag("POI");

        AIpoi scrPOI;

        // Tagged objects without an AIpoi are skipped; each call rebuilds the list from scratch.
        foreach (GameObject go in goPOIs)
        {
            scrPOI = go.GetComponent<AIpoi>();
            if(scrPOI != null)
                ms_lstPOIS.Add(scrPOI);
        }
	}

    // Make list visible
    public static void setPOIVisible(bool _bIsVisible, bool _bImmediate = false)
    {
        // ms_lstPOIS is built by gatherPOIS, so Start or gatherPOIS must have run before this is
        // called.
        for (int i = 0; i < ms_lstPOIS.Count; ++i)
        {
            ms_lstPOIS [i].setVisible(_bIsVisible, _bImmediate);
        }

        ms_bIsShown     = _bIsVisible;
    }


    public static bool isShown() { return ms_bIsShown; }
}
