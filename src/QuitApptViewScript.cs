/*
 * Returns from the apartment view to the building view, but only while GUIManager allows clicks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class QuitApptViewScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update()
    {
        
    }

    public void BackToBuilding()
    {
        if (GUIManager.ms_gumInstance.IsClickEnabled())
        {
            // From the gallery the transition runs at once; otherwise TransitionBackground runs
            // first and receives the transition as its callback.
            if (AppartmentBrowser.IsGallery())
            {
                GUIManager.ms_gumInstance.AppartToBuildingTransition(null);
            }
            else
            {
                GUIAnimator.TransitionBackground(0.9f, GUIManager.ms_gumInstance.AppartToBuildingTransition);
            }
        }
    }
}
