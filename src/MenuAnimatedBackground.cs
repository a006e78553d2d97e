/*
 * Scrolls a UI plane right by a fixed step each frame and snaps it back to half the screen width
 * once it reaches one and a half widths.
 */
using UnityEngine;

public class MenuAnimatedBackground : MonoBehaviour {

    public GameObject m_goBackgroundPlane;
    public float m_fAnimationSpeed=0.5f;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
        // The step is per frame, not per second, so the scroll rate follows the frame rate.
        m_goBackgroundPlane.GetComponent<RectTransform>().localPosition = new Vector2(m_goBackgroundPlane.GetComponent<RectTransform>().localPosition.x + m_fAnimationSpeed, m_goBackgroundPlane.GetComponent<RectTransform>().localPosition.y);
        if (m_goBackgroundPlane.GetComponent<RectTransform>().localPosition.x >= (Screen.width * 1.5f))
        {
            m_goBackgroundPlane.GetComponent<RectTransform>().localPosition = new Vector2((Screen.width/2f), m_goBackgroundPlane.GetComponent<RectTransform>().localPosition.y);
        }
	}
}
