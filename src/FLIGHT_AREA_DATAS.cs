using UnityEngine;

[System.Serializable]
public struct FLIGHT_AREA_DATAS
{
	public float m_fMinY;
	public float m_fMaxY;
	public float m_fHeight;
	public float m_fRadius;
	public float m_fSqrRadius;
}
