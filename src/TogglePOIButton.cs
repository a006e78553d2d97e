/*
 * Shows or hides a target object on each button click and, when a vegetation manager is set,
 * enables or disables that manager along with the target.
 */
using UnityEngine;

public class TogglePOIButton : MonoBehaviour
{
	public bool m_bToggle;
	public GameObject m_goTarget;
	public GameObject m_goVegetationManager;

	/// <summary>
	/// Toggle
	/// </summary>
	void Start ()
	{
		// Start forces the hidden state whatever m_bToggle was set to, so the first click shows
		// the target.
		m_bToggle = false;
		m_goTarget.SetActive(m_bToggle);

		if(m_goVegetationManager!=null)
		{
			m_goVegetationManager.GetComponent<VegetationManager>().Disable();
		}
	}

	// Update is called once per frame
	void Update ()
	{
	}
	
	public void OnCLickButton()
	{
		m_bToggle = !m_bToggle;
		m_goTarget.SetActive(m_bToggle);

		if(m_goVegetationManager!=null)
		{
			if(m_bToggle){
				m_goVegetationManager.GetComponent<VegetationManager>().Enable();
			}
			else{
				m_goVegetationManager.GetComponent<VegetationManager>().Disable();
			}
		}
	}
}
