using UnityEngine;

public class returnMenuButton : MonoBehaviour
{
	public int m_iSceneToGoBack;
	public GUISkin m_gskRADefaultSkin;
	
	private float m_fGreaterSize;
	private GUISkin m_gskPrevSkin;
	
	void OnGUI()
	{
		m_fGreaterSize = Screen.width >= Screen.height ? Screen.width : Screen.height;
		
		// get previous skin and put mine instead
		m_gskPrevSkin = GUI.skin;
		GUI.skin = m_gskRADefaultSkin;
		
		// picking the good depth
        GUI.depth = -2;

        if (GUI.Button(new Rect(Screen.width - (m_fGreaterSize * 0.05f + m_fGreaterSize * 0.01f), m_fGreaterSize * 0.01f, m_fGreaterSize * 0.05f, m_fGreaterSize * 0.05f), string.Empty, "returnMenuButton")
		) { Application.LoadLevel(m_iSceneToGoBack); }

		// get my skin and put previous instead
		GUI.skin = m_gskPrevSkin;
	}
}
