/*
 * Turns a flight-area transform into the bounds birds test against: a vertical band from its y
 * position and y scale, and a circle with radius half the smaller of the x and z scales. For
 * example, y 5 with scale (10, 4, 6) gives y in [3, 7], height 4, radius 3 and squared radius 9.
 */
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

public class ASFlightArea : MonoBehaviour
{
    public FLIGHT_AREA_DATAS   m_sttDatas;

    // Use this for initialization
    void Start()
    {
       m_sttDatas.m_fMinY = this.transform.position.y - this.transform.localScale.y * 0.5f;
       m_sttDatas.m_fMaxY = this.transform.position.y + this.transform.localScale.y * 0.5f;
       m_sttDatas.m_fHeight = m_sttDatas.m_fMaxY - m_sttDatas.m_fMinY;
       m_sttDatas.m_fRadius = Mathf.Min( this.transform.localScale.x, this.transform.localScale.z) * 0.5f;
       m_sttDatas.m_fSqrRadius = m_sttDatas.m_fRadius * m_sttDatas.m_fRadius;
    }
}
