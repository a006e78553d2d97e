/*
 * Spawns a set number of birds at this anchor when the scene starts, gives each one a flight area,
 * and may land one of them here. It reads the static lists and container that AeroSimulator.Start
 * fills, so that Start must have run first.
 */
using UnityEngine;

public class ASAnchor : MonoBehaviour
{
    // Public
    public GameObject   m_goLinkedFlightArea;
    public bool         m_bAllowLanding = true;
    public int          m_iNumBirdsToSpawn = 1;
    public float        m_fChancesToStayAtStart = .6f;

	void Start ()
    {
	    // With no area set in the inspector, the anchor links to the flight area whose center is
	    // closest.
	    if (m_goLinkedFlightArea == null)
        {
            m_goLinkedFlightArea = AeroSimulator.getNearestFlightArea( this.transform.position );
        }

        bool bIsSomeoneAlreadyLanded = false;
        GameObject goNewBird;
        ASBird curBirdScript;
        for (int iB = 0 ; iB < m_iNumBirdsToSpawn ; ++iB)    // Spawn birds here
        {
            goNewBird = AeroSimulator.instantiateBird();

            if (goNewBird != null)
            {
                goNewBird.transform.position = this.transform.position;
                curBirdScript = goNewBird.GetComponent<ASBird>();
                if (curBirdScript != null)
                {
                    curBirdScript.transform.parent = AeroSimulator.ms_goBirdsContainer.transform;
                    curBirdScript.setFlightArea( m_goLinkedFlightArea );
                  
                    // At most one bird lands here, because the flag blocks later birds. The claim
                    // removes the anchor from the available list, so wandering birds won't pick
                    // it.
                    if ( ! bIsSomeoneAlreadyLanded && Random.value <= m_fChancesToStayAtStart )
                    {
                        AeroSimulator.claimAnchor( this.gameObject );
                        curBirdScript.setDestinationAnchor( this.gameObject );
                        curBirdScript.land();
                        bIsSomeoneAlreadyLanded = true;
                    }
               }
            }
        }
	}
}
