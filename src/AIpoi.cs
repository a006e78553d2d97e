/*
 * A floating point-of-interest marker. Each frame it bobs on a sine wave around its start
 * position, can turn to face the camera, and advances any alpha fade started by setVisible. A
 * press and release within 10 pixels sends the ID to GUIManager and opens its POI menu. This
 * happens only when an ID is set and the pointer is not over the zoom button.
 */
using UnityEngine;

public class AIpoi : MonoBehaviour {

	public string m_strXMLID = string.Empty;
	public float m_fVerticalMovement = 2.0f;
	public bool m_bIsBillboard = true;
	public float m_fFadeTime;
	public bool m_bConstrainY;
	public Texture2D m_texOverCursor;

	private bool m_bIsClicked;
	private bool m_bIsFading;
	private float m_fMovementOffset;
	private float m_fFadeTimer;
	private float m_fFadeRatio;
	private float m_fFadeFrom;
	private float m_fFadeTo;
	private Vector3 m_v3fStartPos;
	private Vector3 m_v3fClickedMousePos;

	private Color m_colCurrent;

	private GameObject m_goMainCamera;

	void Start() {
		// Just to make sure the item has a renderer attached
		if(GetComponent<Renderer>() != null && GetComponent<Renderer>().material != null) {
			m_bIsClicked = false;
			m_bIsFading = false;
			m_goMainCamera = Camera.main.gameObject;
			// The integer range gives an offset from 0 to 5, so markers do not bob in step.
			m_fMovementOffset = Random.Range(0, 6);
			m_v3fStartPos = transform.position;
		} else {
			Debug.LogError("AIpoi.cs (Start) on gameobject " + this.gameObject.name + " : No renderer or material attached to this gameobject. Script is useless and will be disabled.");
			this.enabled = false;
		}
	}


	void Update() {

		// Move up and down, fake shadow
		transform.position = new Vector3(m_v3fStartPos.x,
										m_v3fStartPos.y + Mathf.Sin(Time.time + m_fMovementOffset) * m_fVerticalMovement,
										m_v3fStartPos.z);

		if(m_bIsBillboard) {
			Vector3 position = new Vector3(
									m_goMainCamera.transform.position.x,
									(m_bConstrainY ? transform.position.y : m_goMainCamera.transform.position.y),
									m_goMainCamera.transform.position.z);
			// The extra 90 degree turn about local X points the face of a Y-up plane at the
			// camera. With m_bConstrainY, the look target is at the marker's own height.
			transform.LookAt(position);
			transform.Rotate(90.0f, 0.0f, 0.0f, Space.Self);
		}

		// Check alpha modification
		if(m_bIsFading) {
			updateFading();
		}
	}


	void updateFading() {
		// Calculate a ratio based on time
		m_fFadeTimer += Time.deltaTime;
		// m_fFadeTime is positive here, because setVisible only starts a fade when it is.
		m_fFadeRatio = m_fFadeTimer / m_fFadeTime;

		if(m_fFadeRatio >= 1.0f) {
			m_fFadeRatio = 1.0f;
			m_bIsFading = false;
			// Hide if faded to 0 alpha
			if(m_fFadeTo == 0.0f) {
				// The alpha below is still written after deactivation, so the marker ends at
				// exactly 0.
				gameObject.SetActive(false);
			}
		}

		// Calculate new color
		m_colCurrent = GetComponent<Renderer>().material.color;
		// Fading from 0 to 1 over 0.5 s, after 0.2 s the ratio is 0.4 and so the alpha is 0.4.
		m_colCurrent.a = Mathf.Lerp(m_fFadeFrom, m_fFadeTo, m_fFadeRatio);
		GetComponent<Renderer>().material.color = m_colCurrent;
	}


	void OnMouseDown() {
		// Allow some hovereffects if needed. Wait until the user releases click before showing the poi
		if(m_strXMLID != string.Empty) {
			m_bIsClicked = true;
			// The press position is kept to tell a click from a drag on release.
			m_v3fClickedMousePos = Input.mousePosition;
		}
	}
	
	
	void OnMouseUp() {
	
		if(m_strXMLID != string.Empty && m_bIsClicked) {
			m_bIsClicked = false;

			if(!m_bIsFading) {
				// A squared distance under 100 means the pointer moved less than 10 pixels.
				if( (m_v3fClickedMousePos - Input.mousePosition).sqrMagnitude < 100.0f
					&& !GUIManager.isMouseOverZoomBtn()) {
					GUIManager.ms_gumInstance.SetSelectedPOIID(m_strXMLID);
					GUIManager.ms_gumInstance.ShowPOIMenu(false, 0.0f, 0.1f);
				}
			}
		}
	}
	
	
	void OnMouseEnter() {
		if(!m_bIsFading && m_strXMLID != string.Empty) {
			// The hover cursor's hotspot is at pixel (16, 16).
			Cursor.SetCursor(m_texOverCursor, new Vector2(16.0f, 16.0f), CursorMode.Auto);
		}
	}

	void OnMouseExit() {
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
	}
	
	
	public void setVisible(bool _bIsVisible, bool _bImmediate = false) {
		// The cursor is reset because the marker may vanish under the pointer.
		Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		if(!_bImmediate && m_fFadeTime > 0.0f) {
			m_bIsFading = true;
	
			if(_bIsVisible) {
				m_fFadeFrom = 0.0f;
				m_fFadeTo = 1.0f;
				// A fade-in activates the object first so Update can run. A fade-out stays active
				// until updateFading hides it.
				gameObject.SetActive(true);
			} else {
				m_fFadeFrom = 1.0f;
				m_fFadeTo = 0.0f;
			}
	
			m_fFadeTimer = 0.0f;
		} else {
			// This path is used when the change is immediate or when m_fFadeTime is zero or
			// negative.
			Color fadeColor = GetComponent<Renderer>().material.color;
			fadeColor.a = _bIsVisible ? 1.0f : 0.0f;
			GetComponent<Renderer>().material.color = fadeColor;
			gameObject.SetActive(_bIsVisible);
		}
	}
}
