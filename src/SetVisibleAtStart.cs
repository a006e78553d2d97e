using UnityEngine;

public class SetVisibleAtStart : MonoBehaviour
{
	public GameObject m_goToSetVisible;
	public bool m_bIsVisible;
	
	// Use this for initialization
	void Start ()
	{
		// if gameobject is null; we take the current gameobject
		if(m_goToSetVisible == null)
		{
			m_goToSetVisible = this.gameObject;
		}

		// we check if object has a renderer component to activate/deactivate
		if(m_goToSetVisible.GetComponent<Renderer>() != null)
		{
			m_goToSetVisible.GetComponent<Renderer>().enabled = m_bIsVisible;
		}
		
		// deactivate script after first frame has been executed
		this.enabled = false;
	}
}
