using UnityEngine;

public class SetActiveAtStart : MonoBehaviour
{
	public GameObject m_goToSetActive;
	public bool m_bIsActive;
	
	// Use this for initialization
	void Start ()
	{
		// if gameobject is null; we take the current gameobject
		if(m_goToSetActive == null)
		{
			m_goToSetActive = this.gameObject;
		}
		
		m_goToSetActive.SetActive(m_bIsActive);
		
		// deactivate script after first frame has been executed
		this.enabled = false;
	}
}
