/*
 * Finds every object with a given tag at start and sets its material to the start colour. Each
 * frame it then blends those objects between the start and end colours, following a rectified
 * cosine of real time.
 */
using UnityEngine;

public class BlinkingLayers : MonoBehaviour
{
    public string m_sTagLayer;

    public Color m_colStartingColor;
    public Color m_colEndingColor;

    public float m_fBlinkingDuration;

    private GameObject[] m_arrPlanelayers;

	// Use this for initialization
	void Start ()
    {
        m_arrPlanelayers = GameObject.FindGameObjectsWithTag(m_sTagLayer);

        for (int i = 0; i < m_arrPlanelayers.Length; i++)
        {
            m_arrPlanelayers[i].GetComponent<Renderer>().material.color = m_colStartingColor;
        }

	}
	
	// Update is called once per frame
	void Update ()
    {
        // The absolute cosine swings the ratio 1 to 0 to 1. With a duration of 2 at t = π/2 the
        // argument is π/2, so the ratio is 0 and the colour is fully the end colour.
        float fRatio = Mathf.Cos(Time.realtimeSinceStartup / m_fBlinkingDuration * 2f);
        if(fRatio < 0)
        {
            fRatio *= -1;
        }

        for (int i = 0; i < m_arrPlanelayers.Length; i++)
        {
            // Inactive or fully transparent objects keep whatever colour they last had.
            if (m_arrPlanelayers[i].activeSelf == true)
            {
                if (m_arrPlanelayers[i].GetComponent<Renderer>().material.color.a > 0.0f)
                {
                    Color colColor = m_colStartingColor;
                    colColor.r = m_colStartingColor.r * fRatio + m_colEndingColor.r * (1 - fRatio);
                    colColor.g = m_colStartingColor.g * fRatio + m_colEndingColor.g * (1 - fRatio);
                    colColor.b = m_colStartingColor.b * fRatio + m_colEndingColor.b * (1 - fRatio);
                    colColor.a = m_colStartingColor.a * fRatio + m_colEndingColor.a * (1 - fRatio);
                    m_arrPlanelayers[i].GetComponent<Renderer>().material.color = colColor;
                }
            }
        }
	}
}
