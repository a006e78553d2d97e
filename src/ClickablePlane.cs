/*
 * Pairs a clickable plane with a target object and fades the target in. Start attaches a
 * ClickableTarget to the target, sets its material alpha to 0 and hides it. A click from the event
 * system or from MapManager's raycast shows the target. Update then raises its alpha each frame
 * until it reaches 1, and finally clears the target's m_bIsActivating flag so that ClickableTarget
 * can later fade it out.
 */
using UnityEngine;

public class ClickablePlane : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler {

	public GameObject m_goTarget;

	public float m_fFadeSpeedSec;

	public bool m_bPoiMode;


	void Start() {
		ClickableTarget tar = m_goTarget.AddComponent<ClickableTarget>();
		// The target's fade-out uses the same duration as this fade-in.
		tar.m_fFadeSpeedSec = m_fFadeSpeedSec;

		// Set alpha to 0
		Color colToChange = m_goTarget.GetComponent<Renderer>().material.color;
		colToChange.a = 0.0f;
		m_goTarget.GetComponent<Renderer>().material.color = colToChange;

		// Hide
		m_goTarget.SetActive(false);
	}

	void Update() {

		// Only the fade-in is driven here. The fade-out is done by ClickableTarget on the target
		// itself.
		if(m_goTarget.activeSelf && m_goTarget.GetComponent<ClickableTarget>().m_bIsActivating) {

			if(m_goTarget.GetComponent<Renderer>().material.color.a < 1.0f) {
				Color colToChange = m_goTarget.GetComponent<Renderer>().material.color;
				// m_fFadeSpeedSec is the whole fade duration. With 0.5, alpha rises by 2 per
				// second, so it goes from 0 to 1 in half a second.
				colToChange.a += Time.deltaTime / m_fFadeSpeedSec;
				m_goTarget.GetComponent<Renderer>().material.color = colToChange;
			} else {
				m_goTarget.GetComponent<ClickableTarget>().m_bIsActivating = false;
			}
		}
	}

	public void PlaneClicked() {

		// Appear
		if(!m_goTarget.activeSelf) {
			// The target reappears at the alpha it was left with. ClickableTarget leaves it at
			// zero or below with m_bIsActivating true, so it fades in again.
			m_goTarget.SetActive(true);
		}

		// Disappear, only if couldn't be click so many times -> POIs
		else if(m_bPoiMode) {
			// This hides the target at once, with no fade and with m_bIsActivating unchanged. The
			// next click therefore shows it straight away at the alpha it had.
			m_goTarget.SetActive(false);
		}
	}

	public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData) {
		PlaneClicked();
	}
}
