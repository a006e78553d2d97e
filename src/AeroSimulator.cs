/*
 * Central registry for the bird simulation, held in static members so anchors and birds can call
 * it without a reference. Start collects bird templates by tag and sums their spawn weights, then
 * gathers anchors and flight areas. If no flight area exists, it disables the module. Anchors move
 * between an available list and a claimed list as birds claim and release them. instantiateBird
 * picks a template by weighted random choice, and the templates stay active until the first
 * Update.
 */
using System.Collections.Generic;
using UnityEngine;

public class AeroSimulator : MonoBehaviour
{
    // Public
    public bool                             m_bDebugMode;
    /// <summary>
    /// Seconds of simulated flight that each bird runs through in its Start; birds read it through
    /// m_singleton.
    /// </summary>
    public float                            m_fWarmTime;

    public static List<GameObject>          ms_lstBirdsPrefabs;
    public static List<GameObject>          ms_lstAvailableAnchors;
    public static List<GameObject>          ms_lstClaimedAnchors;
    public static List<GameObject>          ms_lstFlightAreas;
    /// <summary>
    /// Parent of every spawned bird. An existing scene object named "Birds" is reused.
    /// </summary>
    public static GameObject                ms_goBirdsContainer;

    // Private
    private bool                            m_bIsInitialized = false;

    // Private static
    private static float                    ms_fSumProbabilities;   // Sum of spawn weights for birds instantiation chances
    
    // Singleton
    public static AeroSimulator             m_singleton = null;

    void Start ()
    {
        // Init
        m_bIsInitialized = false;

        // Find container for all birds
        ms_goBirdsContainer = GameObject.Find("Birds");
        if (ms_goBirdsContainer == null)
        {
            ms_goBirdsContainer = new GameObject("Birds");
            ms_goBirdsContainer.transform.parent = this.transform;
        }

        // Prepare all birds types for flying. 
        ms_fSumProbabilities = 0.0f;    // Used for prob calcul
        ms_lstBirdsPrefabs = new List<GameObject>();
        GameObject[] goBirds = GameObject.FindGameObjectsWithTag("ASBirdPrefab");
        if (goBirds.Length > 0)
        {
            ASBird scrBird;
            for (int iB = 0 ; iB < goBirds.Length ; ++iB)
            {
                // Check if ASBird component exists on prefab root gameobject
                scrBird = goBirds[iB].GetComponent<ASBird>();
                // Tagged objects without ASBird on their root are skipped and add no weight.
                if (scrBird)
                {
                    ms_lstBirdsPrefabs.Add( goBirds[iB]);
                    ms_fSumProbabilities += scrBird.m_fSpawnWeight;
                }
            }
        }
        else
        {
            Debug.LogWarning("AeroSimulator.cs : There is no bird prefab. Nothing will spawn from anchors. Did you forget to add the 'ASBirdPrefab' to you birds prefabs ?");
        }
            
        // Store all landing points
        ms_lstClaimedAnchors = new List<GameObject>();
        ms_lstAvailableAnchors = new List<GameObject>();
        GameObject[] goAllAnchors = GameObject.FindGameObjectsWithTag("ASAnchor");
        for (int iA = 0; iA < goAllAnchors.Length; ++iA)
        {
            // Each anchor needs a Renderer, shown only in debug mode, and every anchor starts out
            // available.
            goAllAnchors[iA].transform.GetComponent<Renderer>().enabled = m_bDebugMode;
            ms_lstAvailableAnchors.Add( goAllAnchors[iA]);
        }

        // Store all flight areas
        ms_lstFlightAreas = new List<GameObject>();
        GameObject[] goAllFlightAreas = GameObject.FindGameObjectsWithTag("ASFlightArea");
        if ( goAllFlightAreas.Length > 0)
        {
            // Set only when at least one flight area exists. On the disable path it stays null,
            // yet ASBird.Start reads m_fWarmTime through it.
            m_singleton = this;

            for (int iF = 0; iF < goAllFlightAreas.Length; ++iF)
            {
                goAllFlightAreas[iF].transform.GetComponent<Renderer>().enabled = m_bDebugMode;
                ms_lstFlightAreas.Add( goAllFlightAreas[iF]);
            }
        }
        else
        {
            Debug.LogError("AeroSimulator.cs (Start) on gameobject '" + this.gameObject.name + "' : There is no Flight Area. Aero Simulator requires at least one flight area to work properly. Module will be disabled.");
            disable();
        }
	}

    /// <summary>
    /// Deactivates the bird templates, every object tagged "ASBird", all anchors in both lists, and
    /// finally this object, which stops its Update.
    /// </summary>
    private void disable()
    {
        foreach (GameObject goCurBird in ms_lstBirdsPrefabs)
        {
            if (goCurBird != null) goCurBird.SetActive(false);
        }

        GameObject[] goBirds = GameObject.FindGameObjectsWithTag("ASBird");
        for (int iB = 0; iB < goBirds.Length; ++iB)
        {
            goBirds[iB].SetActive(false);
        }

        foreach (GameObject goCurAnchor in ms_lstAvailableAnchors)
        {
            if (goCurAnchor != null) goCurAnchor.SetActive(false);
        }

        foreach (GameObject goCurAnchor in ms_lstClaimedAnchors)
        {
            if (goCurAnchor != null) goCurAnchor.SetActive(false);
        }

        this.gameObject.SetActive(false);
    }
	
	void Update ()
    {
        // Runs once, on the first frame. Deactivating templates here rather than in Start keeps
        // them active while anchor Start methods clone them, so the clones start active.
        if ( ! m_bIsInitialized)
        {
            foreach (GameObject curBird in ms_lstBirdsPrefabs)
            {
                curBird.SetActive(false);
            }

            m_bIsInitialized = true;
        }
	}

    /// <summary>
    /// Linear search over available anchors that have m_bAllowLanding set; returns null when none
    /// qualifies. The strict comparison means a tie keeps the first anchor found.
    /// </summary>
    public static GameObject getNearestAvailableAnchor( Vector3 _v3fFromPosition)
    {
        float fNearestAnchorSqrDistance = float.PositiveInfinity;
        GameObject goNearestAnchor = null;
        foreach (GameObject goCurAnchor in ms_lstAvailableAnchors)
        {
            if (goCurAnchor.GetComponent<ASAnchor>().m_bAllowLanding)
            {
                if ((_v3fFromPosition - goCurAnchor.transform.position).sqrMagnitude < fNearestAnchorSqrDistance)
                {
                    fNearestAnchorSqrDistance = (_v3fFromPosition - goCurAnchor.transform.position).sqrMagnitude;
                    goNearestAnchor = goCurAnchor;
                }
            }
        }

        return goNearestAnchor;
    }

    /// <summary>
    /// Neither list checks for duplicates, and Remove drops only the first match. Claiming an
    /// anchor twice leaves it listed twice as claimed.
    /// </summary>
    public static void claimAnchor( GameObject _goAnchorToClaim)
    {
        ms_lstClaimedAnchors.Add( _goAnchorToClaim);

        ms_lstAvailableAnchors.Remove( _goAnchorToClaim);
    }

    /// <summary>
    /// Finds and claims in one step; a null result claims nothing.
    /// </summary>
    public static GameObject claimNearestAvailableAnchor( Vector3 _v3fFromPosition)
    {
        GameObject goNearestAnchor = getNearestAvailableAnchor( _v3fFromPosition);

        if (goNearestAnchor != null) claimAnchor( goNearestAnchor);
        return goNearestAnchor;
    }

    public static void releaseAnchor( GameObject _goAnchorToRelease)
    {
        ms_lstAvailableAnchors.Add( _goAnchorToRelease);

        ms_lstClaimedAnchors.Remove( _goAnchorToRelease);
    }

    /// <summary>
    /// Needs at least one flight area, because indexing element 0 of an empty list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static GameObject getNearestFlightArea( Vector3 _v3fFromPosition)
    {
        float fSqrMinDistance = float.PositiveInfinity;
        float fSqrCurDist;
        GameObject goNearestFlightArea = ms_lstFlightAreas[0];
        foreach (GameObject goCurFlightArea in ms_lstFlightAreas)
        {
            fSqrCurDist = (_v3fFromPosition - goCurFlightArea.transform.position).sqrMagnitude;
            if ( fSqrCurDist < fSqrMinDistance)
            {
                fSqrMinDistance = fSqrCurDist;
                goNearestFlightArea = goCurFlightArea;
            }
        }

        return goNearestFlightArea;
    }


    // Return null if ms_lstBirdsPrefabs is empty
    public static GameObject instantiateBird(int _iBirdIndex = -1)
    {
        // An out-of-range index, including the default -1, picks a template by weight. A valid
        // index is used as given.
        if (ms_lstBirdsPrefabs.Count > 0)
        {
            // Select the right index
            if (_iBirdIndex < 0 || _iBirdIndex >= ms_lstBirdsPrefabs.Count)
            {
                // Get random probability
                bool bFound = false;
                int iCurIndex = 0;
                // Adds weights in list order until the sum reaches the random value, so each
                // template's chance is its weight divided by the total. With weights 1 and 3 and a
                // random 2.5, the sum is 1 after index 0 and 4 after index 1, so index 1 is
                // chosen, with chance 3/4.
                float fRandom = Random.Range( 0.0f, ms_fSumProbabilities);
                float fCurSum = 0.0f;

                while ( ! bFound && iCurIndex < ms_lstBirdsPrefabs.Count)
                {
                    fCurSum += ms_lstBirdsPrefabs[iCurIndex].GetComponent<ASBird>().m_fSpawnWeight;

                    // Reach random target sum
                    if (fCurSum >= fRandom)
                    {
                        bFound = true;
                    }
                    else
                    {
                        iCurIndex++;
                    }
                }

                // If the loop ends without reaching the random value, the first template is used.
                if ( ! bFound)
                {
                    iCurIndex = 0;
                    Debug.LogWarning("AeroSimulator.cs (instantiateBird) : Can't reach probability number. This shouldn't be possible.");
                }

                _iBirdIndex = iCurIndex;
            }

            // The clone is neither positioned nor parented here; ASAnchor does both.
            return Instantiate<GameObject>(ms_lstBirdsPrefabs[_iBirdIndex]);
        }
        else
        {
            return null;
        }
    }
}
