/*
 * Shows an optional loading object on click, then uses the clicked button's number to load a scene
 * or quit. Before loading, it sets which gallery the document reader opens, through a static value
 * that outlasts the scene change.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

    public int m_iNumButton;
    public GameObject m_goLoading;

	// Use this for initialization
	void Start () {
        if (m_goLoading != null)
        {
            m_goLoading.SetActive(false);
        }
    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void OnClickButton(GameObject _goButton)
    {
        if(m_goLoading != null)
        {
            m_goLoading.SetActive(true);
        }
        // The number comes from the passed button's MenuButton, not from this one, so one handler
        // can serve many buttons. A number outside 0 to 4 only shows the loading object.
        switch(_goButton.GetComponent<MenuButton>().m_iNumButton)
        {
            case 0:
                {
                    Application.LoadLevel(1);
                }
                break;

            case 1:
                {
                    documentReader.setGaleryToDisplay(0);
                    Application.LoadLevel(2);
                }
                break;
            case 2:
                {
                    documentReader.setGaleryToDisplay(1);
                    Application.LoadLevel(3);
                }
                break;
            case 3:
                {
                    documentReader.setGaleryToDisplay(0);
                    Application.LoadLevel(3);
                }
                break;
            case 4:
                {
                    Application.Quit();
                }
                break;
        }
    }
}
