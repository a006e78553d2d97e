/*
 * Random whole-number phases (0 to 249) that NuagesManager uses to desynchronise each cloud's
 * drift.
 */
using UnityEngine;

public class Nuage : MonoBehaviour {
	
	public float m_fRandomOffsetX;
	public float m_fRandomOffsetZ;
	
	void Start () {
		m_fRandomOffsetX = Random.Range(0,250);
		m_fRandomOffsetZ = Random.Range(0,250);
	}
}
