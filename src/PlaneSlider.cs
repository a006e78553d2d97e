/*
 * Lets the user drag a plane in X and Z while keeping its edges beyond the screen's edges. Update
 * re-measures the screen's world extents after a resize. updateMaxSpeed slows movement near an
 * edge, and updateViewMove turns the drag into a wanted speed, eases towards it and passes the
 * result to clampView. All distances are world units, with the viewport measured 10 units from the
 * camera.
 */
using UnityEngine;
using System.Collections;

public class PlaneSlider : MonoBehaviour {
	
	public Vector3 m_v3StartPosition;
	public float m_fMoveSpeed = 1.0f;
	public float m_fDamping = 0.1f;
	/// <summary>
	/// Distance from a screen edge over which the speed limit ramps down. A value of 0 turns the
	/// slowing off.
	/// </summary>
	public float m_fSlowBorderWidth = 5.0f;
	
	private float m_fWtdHSpeed;
	private float m_fCurHSpeed;
	private float m_fWtdVSpeed;
	private float m_fCurVSpeed;
	
	private float m_fCurHMaxSpeed;
	private float m_fCurVMaxSpeed;
	
	private float m_fViewportTop;
	private float m_fViewportRight;
	private float m_fViewportBottom;
	private float m_fViewportLeft;
	
	private Vector2 m_v2fCurScreenSize;
	private Vector2 m_v2fPrevMousePos;
	private Vector2 m_v2fMouseDelta;
	private Vector2 m_v2fViewDimensions;
	

	void OnEnable() {
		// A zero size forces Update to re-measure the viewport on the next frame.
		m_v2fCurScreenSize = Vector2.zero;
		if(m_fMoveSpeed <= 0.0f) {
			m_fMoveSpeed = 1.0f;
		}
		m_fCurHMaxSpeed = m_fCurVMaxSpeed = m_fMoveSpeed;
		transform.position = m_v3StartPosition;

		Bounds _planeBounds = gameObject.GetComponent<MeshFilter>().mesh.bounds;
		// The half extents of the plane are the mesh bounds times the local scale, halved. For
		// example, a mesh 10 units wide at scale 2 gives a half width of 10.
		m_v2fViewDimensions.x = (_planeBounds.size.x * transform.localScale.x) * 0.5f;
		m_v2fViewDimensions.y = (_planeBounds.size.z * transform.localScale.z) * 0.5f;
	}


	void Update() {

		if(m_v2fCurScreenSize.x != Screen.width || m_v2fCurScreenSize.y != Screen.height) {
			m_v2fCurScreenSize = new Vector2(Screen.width, Screen.height);
			// Until the coroutine finishes, the viewport fields keep their previous values, which
			// are zero at first.
			StartCoroutine(updateCorners());
		}
		
		updateMaxSpeed();
		updateViewMove();
	}
	
	
	IEnumerator updateCorners() {
		// Wait for the resize to finish
		yield return new WaitForEndOfFrame();

		// Screen height is read as world Z, so the screen's top and bottom become Z limits.
		Vector3 v3fViewportBotLeft = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 10.0f));
		Vector3 v3fViewportTopRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 10.0f));
		
		m_fViewportTop = v3fViewportTopRight.z;
		m_fViewportRight = v3fViewportTopRight.x;
		m_fViewportBottom = v3fViewportBotLeft.z;
		m_fViewportLeft = v3fViewportBotLeft.x;
	}
	
	
	void updateMaxSpeed() {
		
		// m_v2fMouseDelta is not cleared on release, so the limits keep following the last drag
		// direction.
		if(m_fSlowBorderWidth > 0.0f && m_v2fMouseDelta != Vector2.zero) {
			float _fTmpCurSpeed;
			
			if(m_v2fMouseDelta.x < 0.0f) {		// Right
				if(transform.position.x + m_v2fViewDimensions.x < m_fViewportRight + m_fSlowBorderWidth) {
					// Example: viewport right at 8, plane right edge at 10, border 5. This gives
					// |8 - 10| = 2, so the limit is 0.4 times m_fMoveSpeed.
					_fTmpCurSpeed = Mathf.Abs((Mathf.Abs(m_fViewportRight) - Mathf.Abs(transform.position.x + m_v2fViewDimensions.x)));
					m_fCurHMaxSpeed = m_fMoveSpeed * (_fTmpCurSpeed / m_fSlowBorderWidth);
				} else {
					m_fCurHMaxSpeed = m_fMoveSpeed;
				}
			} else if(m_v2fMouseDelta.x > 0.0f) {	// Left
				if(transform.position.x - m_v2fViewDimensions.x > m_fViewportLeft - m_fSlowBorderWidth) {
					_fTmpCurSpeed = Mathf.Abs((Mathf.Abs(m_fViewportLeft) - Mathf.Abs(transform.position.x - m_v2fViewDimensions.x)));
					m_fCurHMaxSpeed = m_fMoveSpeed * (_fTmpCurSpeed / m_fSlowBorderWidth);
				} else {
					m_fCurHMaxSpeed = m_fMoveSpeed;
				}
			} else {
				m_fCurHMaxSpeed = m_fMoveSpeed;
			}
			
			if(m_v2fMouseDelta.y > 0.0f) {		// Bottom
				if(transform.position.z - m_v2fViewDimensions.y > m_fViewportBottom - m_fSlowBorderWidth) {
					_fTmpCurSpeed = Mathf.Abs((Mathf.Abs(m_fViewportBottom) - Mathf.Abs(transform.position.z - m_v2fViewDimensions.y)));
					m_fCurVMaxSpeed = m_fMoveSpeed * (_fTmpCurSpeed / m_fSlowBorderWidth);
				} else {
					m_fCurVMaxSpeed = m_fMoveSpeed;
				}
			} else if(m_v2fMouseDelta.y < 0.0f) {		// Top
				if(transform.position.z + m_v2fViewDimensions.y < m_fViewportTop + m_fSlowBorderWidth) {
					_fTmpCurSpeed = Mathf.Abs((Mathf.Abs(m_fViewportTop) - Mathf.Abs(transform.position.z + m_v2fViewDimensions.y)));
					m_fCurVMaxSpeed = m_fMoveSpeed * (_fTmpCurSpeed / m_fSlowBorderWidth);
				} else {
					m_fCurVMaxSpeed = m_fMoveSpeed;
				}
			} else {
				m_fCurVMaxSpeed = m_fMoveSpeed;
			}
		}

	}
	
	
	void updateViewMove() {
		if(Input.touchCount >= 1 || Input.GetMouseButton(0)) {
			// A zero previous position marks the first frame of a drag, which yields no delta and
			// so no jump.
			if(m_v2fPrevMousePos != Vector2.zero) {
				// The 0.01 factor scales pixels down, so a 50-pixel move gives a delta of 0.5.
				m_v2fMouseDelta = ((Vector2)Input.mousePosition - m_v2fPrevMousePos) * 0.01f;
				
				// The magnitude is capped by the edge limit and the sign is restored. Delta -0.5
				// with a speed of 1 and a limit of 0.4 gives -0.4.
				m_fWtdHSpeed = Mathf.Min(	Mathf.Abs(m_v2fMouseDelta.x) * m_fMoveSpeed,
											m_fCurHMaxSpeed) * (m_v2fMouseDelta.x < 0.0f ? -1.0f : 1.0f);
				m_fWtdVSpeed = Mathf.Min(	Mathf.Abs(m_v2fMouseDelta.y) * m_fMoveSpeed,
											m_fCurVMaxSpeed) * (m_v2fMouseDelta.y < 0.0f ? -1.0f : 1.0f);
			}
			m_v2fPrevMousePos = Input.mousePosition;
		} else {
			m_v2fPrevMousePos = Vector2.zero;
			m_fWtdHSpeed = m_fWtdVSpeed = 0.0f;
		}
		
		// Each frame closes m_fDamping of the gap, so the plane glides to a stop after release.
		// The easing depends on frame rate.
		m_fCurHSpeed = Mathf.Lerp(m_fCurHSpeed, m_fWtdHSpeed, m_fDamping);
		m_fCurVSpeed = Mathf.Lerp(m_fCurVSpeed, m_fWtdVSpeed, m_fDamping);
		
		clampView(transform.position + new Vector3(m_fCurHSpeed, 0, m_fCurVSpeed) * Time.deltaTime);
	}
	
	
	/// <summary>
	/// Opposite edges are tested with else-if, so only one side is enforced per axis.
	/// </summary>
	void clampView(Vector3 _v3fViewPos) {
		if(_v3fViewPos.x + m_v2fViewDimensions.x < m_fViewportRight) {
			_v3fViewPos.x = m_fViewportRight - m_v2fViewDimensions.x;
		} else if(_v3fViewPos.x - m_v2fViewDimensions.x > m_fViewportLeft) {
			_v3fViewPos.x = m_fViewportLeft + m_v2fViewDimensions.x;
		}
		
		if(_v3fViewPos.z - m_v2fViewDimensions.y > m_fViewportBottom) {
			_v3fViewPos.z = m_fViewportBottom + m_v2fViewDimensions.y;
		} else if(_v3fViewPos.z + m_v2fViewDimensions.y < m_fViewportTop) {
			_v3fViewPos.z = m_fViewportTop - m_v2fViewDimensions.y;
		}
		
		transform.position = _v3fViewPos;
	}
}
