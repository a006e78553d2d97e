/*
 * Fades a target out when it is clicked. TargetClicked only arms the fade once ClickablePlane has
 * finished fading the target in and has cleared m_bIsActivating. Update then lowers alpha by
 * Time.deltaTime / m_fFadeSpeedSec each frame. At zero or below it deactivates the object and sets
 * m_bIsActivating back to true, so the next appearance fades in.
 */
using UnityEngine;

public class ClickableTarget : MonoBehaviour {

	public float m_fFadeSpeedSec;

	public bool m_bIsActivating;

	public bool m_bIsDisactivating;

	private bool m_bNeedToDisapear;

	void Start() {
		m_bNeedToDisapear = false;
		m_bIsActivating = true;
		m_bIsDisactivating = false;
	}

	void Update() {

		// Disapear only once the target is on screen
		if(m_bNeedToDisapear) {

			// Fade target
			if(GetComponent<Renderer>().material.color.a > 0.0f) {
				m_bIsDisactivating = true;
				Color colToChange = GetComponent<Renderer>().material.color;
				colToChange.a -= Time.deltaTime / m_fFadeSpeedSec;
				GetComponent<Renderer>().material.color = colToChange;
			}

			// End
			else if(m_bNeedToDisapear) {
				m_bNeedToDisapear = false;
				m_bIsDisactivating = false;
				m_bIsActivating = true;
				// Alpha is left at or below zero here. ClickablePlane's next fade-in starts from
				// that value.
				gameObject.SetActive(false);
			}
		}
	}

	public void TargetClicked() {
		if(!m_bIsActivating) {
			m_bNeedToDisapear = true;
		}
	}
}
