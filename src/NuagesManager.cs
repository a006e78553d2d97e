/*
 * Drifts every object tagged Nuage in X and Z, each phased by the offsets its own Nuage component
 * holds.
 */
using UnityEngine;

public class NuagesManager : MonoBehaviour
{

	GameObject [] m_lstNuages;
	
	// Use this for initialization
	void Start ()
	{
		// The list is taken once at Start, so clouds created later are not moved.
		m_lstNuages = GameObject.FindGameObjectsWithTag("Nuage");
	}
	
	// Update is called once per frame
	void Update ()
	{

		for(int i = 0; i < m_lstNuages.Length; i++){
			Vector3 pos = m_lstNuages[i].transform.localPosition;
			// The per-frame step is at most 0.001 units, and its direction turns once about every
			// 63 seconds (2π·10).
			pos.x +=  Mathf.Cos((Time.realtimeSinceStartup + m_lstNuages[i].GetComponent<Nuage>().m_fRandomOffsetX)/10.0f)/1000.0f;
			pos.z +=  Mathf.Sin((Time.realtimeSinceStartup + m_lstNuages[i].GetComponent<Nuage>().m_fRandomOffsetZ)/10.0f)/1000.0f;
			m_lstNuages[i].transform.localPosition = pos;
		}
	}
}
