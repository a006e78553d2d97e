/*
 * Cycles one renderer's material colour through a list, wrapping from the last colour back to the
 * first. Each colour is held for a fixed time and then blended into the next one. Elapsed time
 * builds up from frame deltas and goes back to zero after a full pass. The slot index and the
 * offset inside that slot then decide between a hold and a blend.
 */
using UnityEngine;


public class BlinkingNeons : MonoBehaviour
{
    public GameObject m_goNeons;
    public Color[] m_caColors;
    public float m_fMaintainDuration;
    public float m_fTransitionDuration;

    private float m_fTotalDurationLoop;
    private float m_fElaspsedTime;
    private float m_fOneLoopDuration;

	// Use this for initialization
	void Start ()
    {
        m_fTotalDurationLoop = (m_fMaintainDuration + m_fTransitionDuration) * m_caColors.Length;
        m_fElaspsedTime = 0.0f;
        m_fOneLoopDuration = m_fMaintainDuration + m_fTransitionDuration;
    }
	
	// Update is called once per frame
	void Update ()
    {
        m_fElaspsedTime += Time.deltaTime;

        if(m_fElaspsedTime >= m_fTotalDurationLoop)
        {
            m_fElaspsedTime = 0;
        }

        // With a hold of 1 and a transition of 0.5, a slot lasts 1.5. At 4.0 s the slot is 2 and
        // the offset is 1.0, which is still inside the hold.
        int iColorID = (int)Mathf.Floor(m_fElaspsedTime / m_fOneLoopDuration);
        int iNextColorID = 0;
        // The last colour blends into index 0 to close the loop.
        if (iColorID != m_caColors.Length - 1)
        {
            iNextColorID = iColorID + 1;
        }

        Color colCurColor = m_caColors[iColorID];
        Color colNextColor = m_caColors[iNextColorID];

        float fCurElapsedTime = m_fElaspsedTime % m_fOneLoopDuration ;

	    if(fCurElapsedTime > m_fMaintainDuration)
        {
           float fRatio = (fCurElapsedTime - m_fMaintainDuration) / m_fTransitionDuration;

           Color colLerpColor = Color.black;
           colLerpColor.r = colNextColor.r * fRatio + colCurColor.r * (1 - fRatio);
           colLerpColor.g = colNextColor.g * fRatio + colCurColor.g * (1 - fRatio);
           colLerpColor.b = colNextColor.b * fRatio + colCurColor.b * (1 - fRatio);
           colLerpColor.a = colNextColor.a * fRatio + colCurColor.a * (1 - fRatio);

           colCurColor = colLerpColor;
        }
        else
        {
            colCurColor = m_caColors[(int)Mathf.Floor(m_fElaspsedTime / m_fOneLoopDuration)];
        }

        m_goNeons.GetComponent<Renderer>().material.color = colCurColor;
	}
}
