/*
 * Drives timed animations of UI elements from one scene component. The static methods queue scale,
 * move, rotate and fade entries in four per-kind lists held by the single registered instance, and
 * Update advances every entry each frame. An entry first waits out its delay. It then captures the
 * element's current value as its start and, for relative requests, turns the stored offset into an
 * absolute target. Progress is mapped through an easing curve and blended between start and
 * target; once an entry's total time has passed, a second pass snaps the element to the exact
 * target, runs its callback and drops it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Globalization;

/// <summary>
/// Must sit on an object in the scene, since every static method reaches its lists through the
/// instance registered in Start; calling any of them before Start has run fails on a null instance.
/// </summary>
public class GUIAnimator : MonoBehaviour {	
	/// <summary>
	/// Set by the first instance whose Start runs; later instances log an error and leave it
	/// unchanged.
	/// </summary>
	public static GUIAnimator ms_guaInstance;
	/// <summary>
	/// Pending and running scale entries; an entry is removed only when its elapsed time reaches
	/// its total time, which is delay plus duration.
	/// </summary>
	private List<TimedAnimation> m_lstScalables;
	/// <summary>
	/// Holds both parent-relative and world-position moves, told apart by each entry's
	/// bAbsoluteWorldPos flag.
	/// </summary>
	private List<TimedAnimation> m_lstMovables;
	private List<TimedRotationAnimation> m_lstRotatables;
	/// <summary>
	/// Fade entries are keyed by graphic rather than by transform.
	/// </summary>
	private List<TimedFadingAnimation> m_lstFadables;
  /// <summary>
  /// Overlay found by name in Start and kept inactive until TransitionBackground activates it.
  /// </summary>
  private GameObject m_goTransitionBackground;

	/// <summary>
	/// The lists are created and the overlay hidden before the singleton check, so a duplicate
	/// instance still does both before logging its error.
	/// </summary>
	private void Start() {
		m_lstScalables = new List<TimedAnimation>();
		m_lstMovables = new List<TimedAnimation>();
		m_lstRotatables = new List<TimedRotationAnimation>();
		m_lstFadables = new List<TimedFadingAnimation>();
    // GameObject.Find only returns active objects, so an object with this name must be active in
    // the scene when Start runs; a null result makes the next line throw before the instance is
    // registered.
    m_goTransitionBackground = GameObject.Find("TransitionBackground");
    m_goTransitionBackground.SetActive(false);

		if (ms_guaInstance != null) {
			Debug.LogError("This class is a singleton and must have only one instance !");
			return;
		} else {
			ms_guaInstance = this;
		}
	}

	/// <summary>
	/// Runs two passes per frame: first every entry in each list advances and writes its
	/// interpolated value, then finished entries are snapped to their targets, their callbacks run
	/// and they are removed. Keeping removal in a separate pass means the progress loops never
	/// shift indices while iterating.
	/// </summary>
	private void Update() {
		// Eased progress, reused by all four loops: 0 when an entry's delay ends and 1 when its
		// total time is reached.
		float fPos;

		// Scalables' transformations
		for (int i = 0; i < m_lstScalables.Count; i++) {
			// The entry is read as a local copy, changed, and stored back at the end of the
			// iteration so the new elapsed time and captured start values persist to the next
			// frame.
			TimedAnimation _taAnimation = m_lstScalables[i];

			// Elapsed time counts from the moment of queuing, so it includes the delay; it uses
			// scaled frame time, so a Time.timeScale of 0 freezes the animation.
			_taAnimation.fElapsedDuration += Time.deltaTime;
			// Nothing is written during the delay, so the element keeps whatever value it has
			// until fBeginTime is reached.
			if (_taAnimation.fElapsedDuration >= _taAnimation.fBeginTime) {
				// Start values are captured once, when the delay ends rather than when the
				// animation was queued, so changes made to the element during the delay become the
				// starting point.
				if (!_taAnimation.bStarted) {
					_taAnimation.bStarted = true;
					_taAnimation.fBeginX = _taAnimation.rctTransform.transform.localScale.x;
					_taAnimation.fBeginY = _taAnimation.rctTransform.transform.localScale.y;
					// For relative requests the stored offsets become absolute targets here, once;
					// e.g. a current scale of 1 with an offset of 0.5 gives a target of 1.5.
					if (!_taAnimation.bAbsolute) {
						_taAnimation.fEndX += _taAnimation.rctTransform.transform.localScale.x;
						_taAnimation.fEndY += _taAnimation.rctTransform.transform.localScale.y;
					}
				}

				// A zero total time, meaning no delay and no duration, jumps straight to the
				// target instead of dividing by zero.
				if (_taAnimation.fTotalDuration == 0) {
					fPos = 1f;
				} else {
					// Progress is the time since the delay ended over the active duration. E.g.
					// delay 0.5 and duration 2 give a total of 2.5, so at elapsed 1.5 the ratio is
					// (1.5 - 0.5) / (2.5 - 0.5) = 0.5. easeQuadIn turns that into 0.25, and a
					// scale going from 1 to 2 becomes 1 * 0.75 + 2 * 0.25 = 1.25.
					fPos = CalculateAnimPos((_taAnimation.fElapsedDuration - _taAnimation.fBeginTime)
		                        / (_taAnimation.fTotalDuration - _taAnimation.fBeginTime), _taAnimation.aeEaseType);
				}

          // Linear blend between captured start and target by the eased progress. Ratios above 1
          // can occur on the frame that passes the end; the completion pass below then replaces
          // the value with the exact target.
          _taAnimation.rctTransform.transform.localScale = new Vector3(_taAnimation.fBeginX * (1 - fPos) + _taAnimation.fEndX * fPos, 
              _taAnimation.fBeginY * (1 - fPos) + _taAnimation.fEndY * fPos, 0);
			}

			m_lstScalables[i] = _taAnimation;
		}

		// Movables' transformations
		for (int i = 0; i < m_lstMovables.Count; i++) {
			TimedAnimation _taAnimation = m_lstMovables[i];
			
			_taAnimation.fElapsedDuration += Time.deltaTime;
			if (_taAnimation.fElapsedDuration >= _taAnimation.fBeginTime) {
				if (!_taAnimation.bStarted) {
					_taAnimation.bStarted = true;
					// World-position moves read the start from position and parent-relative moves
					// from localPosition; the blend below writes back to the same property it
					// read.
					if (_taAnimation.bAbsoluteWorldPos) {
						_taAnimation.fBeginX = _taAnimation.rctTransform.transform.position.x;
						_taAnimation.fBeginY = _taAnimation.rctTransform.transform.position.y;
					} else {
						_taAnimation.fBeginX = _taAnimation.rctTransform.transform.localPosition.x;
						_taAnimation.fBeginY = _taAnimation.rctTransform.transform.localPosition.y;
					}if (!_taAnimation.bAbsolute) {
						_taAnimation.fEndX += _taAnimation.rctTransform.transform.localPosition.x;
						_taAnimation.fEndY += _taAnimation.rctTransform.transform.localPosition.y;
					}
				}

				if (_taAnimation.fTotalDuration == 0) {
					fPos = 1f;
				} else {
					fPos = CalculateAnimPos((_taAnimation.fElapsedDuration - _taAnimation.fBeginTime)
		                        / (_taAnimation.fTotalDuration - _taAnimation.fBeginTime), _taAnimation.aeEaseType);
				}

				if (_taAnimation.bAbsoluteWorldPos) {
					Debug.Log(_taAnimation.fBeginX * (1 - fPos) + _taAnimation.fEndX * fPos);
					_taAnimation.rctTransform.transform.position = new Vector3(_taAnimation.fBeginX * (1 - fPos) + _taAnimation.fEndX * fPos, 
				                                                        _taAnimation.fBeginY * (1 - fPos) + _taAnimation.fEndY * fPos, 0);
				} else {
					// Parent-relative moves write localPosition; the z component is set to 0 in
					// both branches.
					_taAnimation.rctTransform.transform.localPosition = new Vector3(_taAnimation.fBeginX * (1 - fPos) + _taAnimation.fEndX * fPos, 
				                                                           _taAnimation.fBeginY * (1 - fPos) + _taAnimation.fEndY * fPos, 0);
				}
			}
			
			m_lstMovables[i] = _taAnimation;
		}

		// Rotations' transformations
		for (int i = 0; i < m_lstRotatables.Count; i++) {
			TimedRotationAnimation _taAnimation = m_lstRotatables[i];
			
			_taAnimation.fElapsedDuration += Time.deltaTime;
			if (_taAnimation.fElapsedDuration >= _taAnimation.fBeginTime) {
				if (!_taAnimation.bStarted) {
					_taAnimation.bStarted = true;
					// Only the z angle is tracked; the start is read from eulerAngles, which Unity
					// reports between 0 and 360 degrees.
					_taAnimation.fBeginAngle = _taAnimation.rctTransform.transform.localRotation.eulerAngles.z;
					if (!_taAnimation.bAbsolute) {
						_taAnimation.fEndAngle += _taAnimation.rctTransform.transform.localRotation.eulerAngles.z;
					}
				}

				if (_taAnimation.fTotalDuration == 0) {
					fPos = 1f;
				} else {
					fPos = CalculateAnimPos((_taAnimation.fElapsedDuration - _taAnimation.fBeginTime)
		                        / (_taAnimation.fTotalDuration - _taAnimation.fBeginTime), _taAnimation.aeEaseType);
				}

				// Angles are blended as plain numbers, so going from 350 to an absolute 10 turns
				// the element 340 degrees backwards rather than 20 forwards.
				_taAnimation.rctTransform.transform.localRotation = Quaternion.Euler(0, 0, _taAnimation.fBeginAngle * (1 - fPos) + _taAnimation.fEndAngle * fPos);
			}
			
			m_lstRotatables[i] = _taAnimation;
		}

		// Fadings' transformations
		for (int i = 0; i < m_lstFadables.Count; i++) {
			TimedFadingAnimation _taAnimation = m_lstFadables[i];
			
			_taAnimation.fElapsedDuration += Time.deltaTime;
			if (_taAnimation.fElapsedDuration >= _taAnimation.fBeginTime) {
				if (!_taAnimation.bStarted) {
					_taAnimation.bStarted = true;
					// Only alpha is captured when the delay ends; red, green and blue come from
					// colBaseColor, which was recorded when FadeTo was called.
					_taAnimation.fBeginAlpha = _taAnimation.mskObject.color.a;
				}

				if (_taAnimation.fTotalDuration == 0) {
					fPos = 1f;
				} else {
					fPos = CalculateAnimPos((_taAnimation.fElapsedDuration - _taAnimation.fBeginTime)
		                        / (_taAnimation.fTotalDuration - _taAnimation.fBeginTime), _taAnimation.aeEaseType);
				}

				// Writing the whole color means any RGB change made to the graphic while it fades
				// is overwritten by the color recorded at queue time.
				Color _col = _taAnimation.colBaseColor;
				// E.g. fading from alpha 1 toward 0.0001 with linear easing gives about 0.5
				// halfway through.
				_col.a = _taAnimation.fBeginAlpha * (1 - fPos) + _taAnimation.fEndAlpha * fPos;

				_taAnimation.mskObject.color = _col;
			}
			
			m_lstFadables[i] = _taAnimation;
		}

		// Clearance of useless elements and effective destination of animations
		// Scalables
		int k = 0;
		// Completion pass. k only advances when nothing is removed, because Remove shifts the next
		// entry into slot k, and Count is re-read each time round.
		while (k < m_lstScalables.Count) {
			if (m_lstScalables[k].fElapsedDuration >= m_lstScalables[k].fTotalDuration) {
				TimedAnimation _taFinished = m_lstScalables[k];
				// Snapping to the exact target covers overshoot and curves that never reach 1,
				// such as the default case of CalculateAnimPos, which always returns 0.
				m_lstScalables[k].rctTransform.transform.localScale = new Vector3(m_lstScalables[k].fEndX, m_lstScalables[k].fEndY, 0);

				// The callback runs before the entry leaves the list, so an IsScaling call made
				// inside it still reports this transform as scaling.
				if (m_lstScalables[k].actCallback != null)
					m_lstScalables[k].actCallback(m_lstScalables[k].aobjCallbackParams);

				m_lstScalables.Remove(_taFinished);
			} else {
				k++;
			}
		}

		// Movables
		k = 0;
		while (k < m_lstMovables.Count) {
			if (m_lstMovables[k].fElapsedDuration >= m_lstMovables[k].fTotalDuration) {
				TimedAnimation _taFinished = m_lstMovables[k];
				// Mirrors the progress pass: world moves snap position and others localPosition,
				// each leaving z at 0.
				if (m_lstMovables[k].bAbsoluteWorldPos) {
					Debug.Log("SET AND COORDS = " + m_lstMovables[k].fEndX + ", " + m_lstMovables[k].fEndY);
					m_lstMovables[k].rctTransform.transform.position = new Vector3(m_lstMovables[k].fEndX, m_lstMovables[k].fEndY);
				} else {
					m_lstMovables[k].rctTransform.transform.localPosition = new Vector3(m_lstMovables[k].fEndX, m_lstMovables[k].fEndY);
				}

				if (m_lstMovables[k].actCallback != null)
					m_lstMovables[k].actCallback(m_lstMovables[k].aobjCallbackParams);
				
				m_lstMovables.Remove(_taFinished);
			} else {
				k++;
			}
		}

		// Rotatables
		k = 0;
		while (k < m_lstRotatables.Count) {
			if (m_lstRotatables[k].fElapsedDuration >= m_lstRotatables[k].fTotalDuration) {
				TimedRotationAnimation _taFinished = m_lstRotatables[k];
				// The final angle comes straight from fEndAngle; for relative rotations that
				// already includes the start angle added when the entry began.
				m_lstRotatables[k].rctTransform.transform.localRotation = Quaternion.Euler(0, 0, m_lstRotatables[k].fEndAngle);

				if (m_lstRotatables[k].actCallback != null)
					m_lstRotatables[k].actCallback(m_lstRotatables[k].aobjCallbackParams);

				m_lstRotatables.Remove(_taFinished);
			} else {
				k++;
			}
		}
		
		// Fadables
		k = 0;
		while (k < m_lstFadables.Count) {
			if (m_lstFadables[k].fElapsedDuration >= m_lstFadables[k].fTotalDuration) {
				TimedFadingAnimation _taFinished = m_lstFadables[k];
				// The final color is the queued base color with the target alpha, so RGB also
				// returns to the value recorded in FadeTo.
				Color _col = m_lstFadables[k].colBaseColor;
				_col.a = m_lstFadables[k].fEndAlpha;
				m_lstFadables[k].mskObject.color = _col;

				if (m_lstFadables[k].actCallback != null)
					m_lstFadables[k].actCallback(m_lstFadables[k].aobjCallbackParams);

				m_lstFadables.Remove(_taFinished);
			} else {
				k++;
			}
		}
	}

	/// <summary>
	/// Maps linear progress x to eased progress. The In curves raise x to a power above 1 for a
	/// slow start, and the Out curves take the matching root for a fast start; e.g. at x = 0.25,
	/// easeQuadIn gives 0.0625 and easeQuadOut gives 0.5. For inputs from 0 to 1, every named curve
	/// returns a value from 0 to 1.
	/// </summary>
	private float CalculateAnimPos(float _fX, AnimationEasing _aeAnimType) {
		switch (_aeAnimType) {
		case AnimationEasing.linear :
			return Mathf.Pow(_fX, 1f);
		case AnimationEasing.easeQuadIn :
			return Mathf.Pow(_fX, 2f);
		case AnimationEasing.easeQuadOut :
			return Mathf.Pow(_fX, 0.5f);
		case AnimationEasing.easeCubicIn :
			return Mathf.Pow(_fX, 3f);
		case AnimationEasing.easeCubicOut :
			return Mathf.Pow(_fX, 1f/3f);
		case AnimationEasing.easeQuarticIn :
			return Mathf.Pow(_fX, 4f);
		case AnimationEasing.easeQuarticOut :
			return Mathf.Pow(_fX, 1f/4f);
		case AnimationEasing.easeCircleIn :
			// Clamping keeps 1 - x² from going negative, which would make the square root return
			// NaN on a frame whose progress passes 1.
			_fX = _fX > 1 ? 1 : _fX;
			return 1 - Mathf.Pow(1 - Mathf.Pow(_fX, 2f), 0.5f);
		case AnimationEasing.easeCircleOut :
			// Quarter circle: 0 at x = 0 and 1 at x = 1, rising steeply at first.
			return Mathf.Pow(1 - Mathf.Pow(_fX - 1, 2), 0.5f);
		default :
			// An unlisted easing keeps the element at its start value until the completion pass
			// snaps it to the target.
			return 0;
		}
	}

	/// <summary>
	/// Sets a transition to the supplied effect, to be done with the supplied easing function. The scaling
	/// is done from the current scale values of the object to the supplied ones.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the scaling effect</param>
	/// <param name="_fNewX">The new X scale value reached at the end of the transition, in percent.</param>
	/// <param name="_fNewY">The new Y scale value reached at the end of the transition, in percent.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	/// <param name="_bAbsolute">If <c>false</c>, sets a relative transformation from the current state.</param>
	public static void ScaleTo(RectTransform _rctTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType = AnimationEasing.linear, Action<object> _aCallback = null, object _aobjCallbackParams = null, bool _bAbsolute = true) {
		// Builds an entry with no start values; Update fills them in when the delay ends. The
		// total duration stores delay plus duration, which both the progress ratio and the
		// replacement test below rely on.
		TimedAnimation _act = new TimedAnimation();
		
		_act.rctTransform = _rctTransf;
		_act.fEndX = _fNewX;
		_act.fEndY = _fNewY;
		_act.fBeginTime = _fBeginTime;
		_act.fElapsedDuration = 0f;
		_act.fTotalDuration = _fBeginTime + _fAnimationDuration;
		_act.aeEaseType = _aeEaseType;
		_act.bAbsolute = _bAbsolute;
		_act.actCallback = _aCallback;
		_act.aobjCallbackParams = _aobjCallbackParams;
		// Real-time stamp used only to compare this request with an earlier one for the same
		// transform.
		_act.fAbsoluteStartTime = Time.realtimeSinceStartup;
		_act.bStarted = false;

		int k = 0;
		bool _bFound = false;

		// Only the first existing entry for this transform is considered.
		while (!_bFound && k < ms_guaInstance.m_lstScalables.Count) {
			if (ms_guaInstance.m_lstScalables[k].rctTransform == _rctTransf) {
				_bFound = true;
			} else {
				k++;
			}
		}

		if (_bFound) {
			// The new request replaces the existing one if it would begin before that one ends,
			// measured from the existing entry's queue time. Queued at 10 s with a total of 2, a
			// request at 11 s with delay 0.5 gives 1 + 0.5 = 1.5 < 2 and replaces it; a delay of
			// 1.5 gives 2.5 and is appended. This test uses real time, while progress counts
			// scaled frame time.
			if (_act.fAbsoluteStartTime - ms_guaInstance.m_lstScalables[k].fAbsoluteStartTime + _act.fBeginTime < ms_guaInstance.m_lstScalables[k].fTotalDuration) {
				// Replacing discards the old entry together with its callback; the new entry
				// captures its start from wherever the element is when its own delay ends.
				ms_guaInstance.m_lstScalables[k] = _act;
			} else {
				// An appended entry coexists with the earlier one; while both are active, the
				// later one in the list writes last each frame.
				ms_guaInstance.m_lstScalables.Add(_act);
			}
		} else {
			ms_guaInstance.m_lstScalables.Add(_act);
		}
	}

	/// <summary>
	/// Sets a transition to the supplied effect, to be done with the supplied easing function, on a set of objects. The scaling
	/// is done from the current scale values of the objects to the supplied ones.
	/// </summary>
	/// <param name="_lrtTransf">The list of objects targeted by the scaling effect.</param>
	/// <param name="_fNewX">The new X scale value reached at the end of the transition, in percent.</param>
	/// <param name="_fNewY">The new Y scale value reached at the end of the transition, in percent.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void ScaleTo(List<RectTransform> _lrtTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// Applies the same absolute target to each element; every element gets its own entry, so
		// the callback runs once per element.
		for (int i = 0; i < _lrtTransf.Count; i++) {
			ScaleTo(_lrtTransf[i], _fNewX, _fNewY, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	
	/// <summary>
	/// Sets a transition to the supplied effect, to be done with the supplied easing function. The scaling
	/// is done from the current scale values of the object, increased by the supplied ones.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the scaling effect</param>
	/// <param name="_fNewX">The X scale value added by the end of the transition, in percent.</param>
	/// <param name="_fNewY">The Y scale value added by the end of the transition, in percent.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Scale(RectTransform _rctTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// Passes _bAbsolute false, so the two values are offsets added to the current scale when
		// the delay ends.
		ScaleTo(_rctTransf, _fNewX, _fNewY, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams, false);
	}

	/// <summary>
	/// Sets a transition to the supplied effect, to be done with the supplied easing function, on a set of objects. The scaling
	/// is done from the current scale values of the objects, increased by the supplied ones.
	/// </summary>
	/// <param name="_lrtTransf">The list of objects targeted by the scaling effect.</param>
	/// <param name="_fNewX">The X scale value added by the end of the transition, in percent.</param>
	/// <param name="_fNewY">The Y scale value added by the end of the transition, in percent.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Scale(List<RectTransform> _lrtTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lrtTransf.Count; i++) {
			Scale(_lrtTransf[i], _fNewX, _fNewY, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}

	/// <summary>
	/// Returns <c>true</c> if the supplied object is current in scaling transition.
	/// </summary>
	/// <param name="_rctTransf">The object targeted</param>
	public static bool IsScaling(RectTransform _rctTransf) {
		// Also true while the entry is still waiting out its delay, and until Update's completion
		// pass removes it.
		for (int i = 0; i < ms_guaInstance.m_lstScalables.Count; i++) {
			if (ms_guaInstance.m_lstScalables[i].rctTransform == _rctTransf) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets a transition to the supplied movement effect, to be done with the supplied easing function. The movement
	/// is done from the current position of the object to the supplied ones, relative to the parent object's position.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the movement effect</param>
	/// <param name="_fNewX">The new X position reached at the end of the transition, in pixels.</param>
	/// <param name="_fNewY">The new Y position reached at the end of the transition, in pixels.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	/// <param name="_bAbsolute">If <c>false</c>, sets a relative transformation from the current state.</param>
	public static void MoveTo(RectTransform _rctTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null, bool _bAbsolute = true) {
		// Same queuing rules as ScaleTo; bAbsoluteWorldPos false makes Update read and write
		// localPosition.
		TimedAnimation _act = new TimedAnimation();
		
		_act.rctTransform = _rctTransf;
		_act.fEndX = _fNewX;
		_act.fEndY = _fNewY;
		_act.fBeginTime = _fBeginTime;
		_act.fElapsedDuration = 0f;
		_act.fTotalDuration = _fBeginTime + _fAnimationDuration;
		_act.aeEaseType = _aeEaseType;
		_act.bAbsolute = _bAbsolute;
		_act.bAbsoluteWorldPos = false;
		_act.actCallback = _aCallback;
		_act.aobjCallbackParams = _aobjCallbackParams;
		_act.fAbsoluteStartTime = Time.realtimeSinceStartup;
		_act.bStarted = false;
		
		int k = 0;
		bool _bFound = false;
		
		while (!_bFound && k < ms_guaInstance.m_lstMovables.Count) {
			if (ms_guaInstance.m_lstMovables[k].rctTransform == _rctTransf) {
				_bFound = true;
			} else {
				k++;
			}
		}
		
		if (_bFound) {
			// The move list is shared with MoveToAbsolute, so a world move and a local move on the
			// same transform replace or queue behind each other.
			if (_act.fAbsoluteStartTime - ms_guaInstance.m_lstMovables[k].fAbsoluteStartTime + _act.fBeginTime < ms_guaInstance.m_lstMovables[k].fTotalDuration) {
				ms_guaInstance.m_lstMovables[k] = _act;
			} else {
				ms_guaInstance.m_lstMovables.Add(_act);
			}
		} else {
			ms_guaInstance.m_lstMovables.Add(_act);
		}
	}
	/// <summary>
	/// Sets a transition to the supplied movement effect, to be done with the supplied easing function, on a set of objects. 
	/// The movement is done from the current position of the objects to the supplied ones, relative to the parent objects' position.
	/// </summary>
	/// <param name="_lrtTransf">The list of objects targeted by the movement effect</param>
	/// <param name="_fNewX">The new X position reached at the end of the transition, in pixels.</param>
	/// <param name="_fNewY">The new Y position reached at the end of the transition, in pixels.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void MoveTo(List<RectTransform> _lrtTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lrtTransf.Count; i++) {
			MoveTo(_lrtTransf[i], _fNewX, _fNewY, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	/// <summary>
	/// Sets a transition to the supplied movement effect, to be done with the supplied easing function. The movement
	/// is done from the current position of the object to the absolute supplied screen positions.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the movement effect</param>
	/// <param name="_fNewX">The new X on-screen position reached at the end of the transition, in pixels.</param>
	/// <param name="_fNewY">The new Y on-screen position reached at the end of the transition, in pixels.</param>
	/// <param name="_fBeginTime">The delay before the transition starts, in seconds.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void MoveToAbsolute(RectTransform _rctTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// World-position variant: targets are in the space of transform.position, and bAbsolute is
		// fixed to true so no offset is added.
		TimedAnimation _act = new TimedAnimation();
		
		_act.rctTransform = _rctTransf;
		_act.fEndX = _fNewX;
		_act.fEndY = _fNewY;
		_act.fBeginTime = _fBeginTime;
		_act.fElapsedDuration = 0f;
		_act.fTotalDuration = _fBeginTime + _fAnimationDuration;
		_act.aeEaseType = _aeEaseType;
		_act.bAbsolute = true;
		_act.bAbsoluteWorldPos = true;
		_act.actCallback = _aCallback;
		_act.aobjCallbackParams = _aobjCallbackParams;
		_act.fAbsoluteStartTime = Time.realtimeSinceStartup;
		_act.bStarted = false;
		
		int k = 0;
		bool _bFound = false;
		
		while (!_bFound && k < ms_guaInstance.m_lstMovables.Count) {
			if (ms_guaInstance.m_lstMovables[k].rctTransform == _rctTransf) {
				_bFound = true;
			} else {
				k++;
			}
		}
		
		if (_bFound) {
			if (_act.fAbsoluteStartTime - ms_guaInstance.m_lstMovables[k].fAbsoluteStartTime + _act.fBeginTime < ms_guaInstance.m_lstMovables[k].fTotalDuration) {
				ms_guaInstance.m_lstMovables[k] = _act;
			} else {
				ms_guaInstance.m_lstMovables.Add(_act);
			}
		} else {
			ms_guaInstance.m_lstMovables.Add(_act);
		}
	}
	/// <summary>
	/// Sets a transition to the supplied movement effect, to be done with the supplied easing function. 
	/// The movement is done from the current position of the object, shifted by the supplied offsets.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the movement effect</param>
	/// <param name="_fNewX">The X offset added by the end of the transition, in pixels.</param>
	/// <param name="_fNewY">The Y offset added by the end of the transition, in pixels.</param>
	/// <param name="_fBeginTime">The delay before the transition starts, in seconds.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Move(RectTransform _rctTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// The offsets are added to localPosition when the delay ends.
		MoveTo(_rctTransf, _fNewX, _fNewY, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams, false);
	}
	/// <summary>
	/// Sets a transition to the supplied movement effect, to be done with the supplied easing function, on a set of objects. 
	/// The movement is done from the current position of the objects, shifted by the supplied offsets.
	/// </summary>
	/// <param name="_lrtTransf">The list of objects targeted by the movement effect</param>
	/// <param name="_fNewX">The X offset added by the end of the transition, in pixels.</param>
	/// <param name="_fNewY">The Y offset added by the end of the transition, in pixels.</param>
	/// <param name="_fBeginTime">The delay before the transition starts, in seconds.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Move(List<RectTransform> _lrtTransf, float _fNewX, float _fNewY, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lrtTransf.Count; i++) {
			Move(_lrtTransf[i], _fNewX, _fNewY, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	/// <summary>
	/// Sets a transition to the supplied movement effect, to be done with the supplied easing function. The movement
	/// is done from the current position of the object depending on its actual dimensions, shifting it with the supplied coefficients.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the movement effect</param>
	/// <param name="_fHorizontalCoef">The horizontal coefficient by which the object's width will be multiplied to get the actual total shift.</param>
	/// <param name="_fVerticalCoef">The vertical coefficient by which the object's height will be multiplied to get the actual total shift.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Shift(RectTransform _rctTransf, float _fHorizontalCoef, float _fVerticalCoef, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// Nothing happens, callback included, while any move entry exists for the element, so
		// repeated calls cannot stack shifts.
		if (!IsMoving(_rctTransf)) {
			// The offset is coefficient times scaled size: a coefficient of 1, a local x scale of
			// 0.5 and a width of 200 move the element 100 units along x. The size is read now, not
			// when the delay ends.
			Move(_rctTransf, _fHorizontalCoef * _rctTransf.transform.localScale.x * _rctTransf.rect.width, _fVerticalCoef * _rctTransf.transform.localScale.y * _rctTransf.rect.height, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	/// <summary>
	/// Returns <c>true</c> if the supplied object is current in moving transition.
	/// </summary>
	/// <param name="_rctTransf">The object targeted</param>
	public static bool IsMoving(RectTransform _rctTransf) {
		// Checks only the move list, so it covers both local and world moves.
		for (int i = 0; i < ms_guaInstance.m_lstMovables.Count; i++) {
			if (ms_guaInstance.m_lstMovables[i].rctTransform == _rctTransf) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets a transition to the supplied rotation effect, to be done with the supplied easing function. The rotation
	/// is done from the current orientation angle of the object to the supplied one.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the rotation effect</param>
	/// <param name="_fNewAngle">The new angle reached at the end of the transition, in degrees.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	/// <param name="_bAbsolute">If <c>false</c>, sets a relative transformation from the current state.</param>
	public static void RotateTo(RectTransform _rctTransf, float _fNewAngle, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null, bool _bAbsolute = true) {
		// Same queuing rules as ScaleTo, applied to the z angle in degrees.
		TimedRotationAnimation _act = new TimedRotationAnimation();
		
		_act.rctTransform = _rctTransf;
		_act.fEndAngle = _fNewAngle;
		_act.fBeginTime = _fBeginTime;
		_act.fElapsedDuration = 0f;
		_act.fTotalDuration = _fBeginTime + _fAnimationDuration;
		_act.aeEaseType = _aeEaseType;
		_act.bAbsolute = _bAbsolute;
		_act.actCallback = _aCallback;
		_act.aobjCallbackParams = _aobjCallbackParams;
		_act.fAbsoluteStartTime = Time.realtimeSinceStartup;
		_act.bStarted = false;
		
		int k = 0;
		bool _bFound = false;
		
		while (!_bFound && k < ms_guaInstance.m_lstRotatables.Count) {
			if (ms_guaInstance.m_lstRotatables[k].rctTransform == _rctTransf) {
				_bFound = true;
			} else {
				k++;
			}
		}
		
		if (_bFound) {
			if (_act.fAbsoluteStartTime - ms_guaInstance.m_lstRotatables[k].fAbsoluteStartTime + _act.fBeginTime < ms_guaInstance.m_lstRotatables[k].fTotalDuration) {
				ms_guaInstance.m_lstRotatables[k] = _act;
			} else {
				ms_guaInstance.m_lstRotatables.Add(_act);
			}
		} else {
			ms_guaInstance.m_lstRotatables.Add(_act);
		}
	}
	
	/// <summary>
	/// Sets a transition to the supplied rotation effect, to be done with the supplied easing function, on a set of objects. 
	/// The rotation is done from the current orientation angle of the objects to the supplied ones.
	/// </summary>
	/// <param name="_lrtTransf">The list of objects targeted by the rotation effect</param>
	/// <param name="_fNewAngle">The new angle reached at the end of the transition, in degrees.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void RotateTo(List<RectTransform> _lrtTransf, float _fNewAngle, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lrtTransf.Count; i++) {
			RotateTo(_lrtTransf[i], _fNewAngle, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	/// <summary>
	/// Sets a transition to the supplied rotation effect, to be done with the supplied easing function. The rotation
	/// is done from the current orientation angle of the object, turned by the supplied angle.
	/// </summary>
	/// <param name="_rctTransf">The object targeted by the rotation effect</param>
	/// <param name="_fNewAngle">The angle added by the end of the transition, in degrees.</param>
	/// <param name="_fBeginTime">The delay before the start of the transition, in seconds.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Rotate(RectTransform _rctTransf, float _fNewAngle, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// Passes _bAbsolute false, so the angle is added to the current z angle when the delay
		// ends.
		RotateTo(_rctTransf, _fNewAngle, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams, false);
	}
	/// <summary>
	/// Sets a transition to the supplied rotation effect, to be done with the supplied easing function, on a set of objects.
	/// The rotation is done from the current orientation angle of the objects, turned by the supplied angle.
	/// </summary>
	/// <param name="_lrtTransf">The list of objects targeted by the rotation effect</param>
	/// <param name="_fNewAngle">The angle added by the end of the transition, in degrees.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void Rotate(List<RectTransform> _lrtTransf, float _fNewAngle, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lrtTransf.Count; i++) {
			Rotate(_lrtTransf[i], _fNewAngle, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	/// <summary>
	/// Returns <c>true</c> if the supplied object is current in rotating transition.
	/// </summary>
	/// <param name="_rctTransf">The object targeted</param>
	public static bool IsRotating(RectTransform _rctTransf) {
		// Like IsScaling, this also counts entries still in their delay.
		for (int i = 0; i < ms_guaInstance.m_lstRotatables.Count; i++) {
			if (ms_guaInstance.m_lstRotatables[i].rctTransform == _rctTransf) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Sets a transition to the supplied fading effect, to be done with the supplied easing function. The fading
	/// is done from the current alpha value of the object to the supplied one.
	/// </summary>
	/// <param name="_mskObj">The object targeted by the fading effect</param>
	/// <param name="_fNewAlpha">The new alpha applied to the object during the transition, in percent.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void FadeTo(MaskableGraphic _mskObj, float _fNewAlpha, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// Records the graphic's full current color now as the base for the whole fade; only its
		// alpha is taken later, when the delay ends.
		TimedFadingAnimation _act = new TimedFadingAnimation();
		
		_act.mskObject = _mskObj;
		_act.colBaseColor = _mskObj.color;
		// A requested alpha of exactly 0 is stored as 0.0001; any other value, including one above
		// 1, is kept as given.
		_act.fEndAlpha = _fNewAlpha == 0 ? 0.0001f : _fNewAlpha;
		_act.fElapsedDuration = 0f;
		_act.fBeginTime = _fBeginTime;
		_act.fTotalDuration = _fBeginTime + _fAnimationDuration;
		_act.aeEaseType = _aeEaseType;
		_act.actCallback = _aCallback;
		_act.aobjCallbackParams = _aobjCallbackParams;
		_act.fAbsoluteStartTime = Time.realtimeSinceStartup;
		_act.bStarted = false;
		
		int k = 0;
		bool _bFound = false;
		
		while (!_bFound && k < ms_guaInstance.m_lstFadables.Count) {
			// Matching is by graphic, so fades on the same graphic replace or queue behind each
			// other using the same timing test as ScaleTo.
			if (ms_guaInstance.m_lstFadables[k].mskObject == _mskObj) {
				_bFound = true;
			} else {
				k++;
			}
		}
		
		if (_bFound) {
			if (_act.fAbsoluteStartTime - ms_guaInstance.m_lstFadables[k].fAbsoluteStartTime + _act.fBeginTime < ms_guaInstance.m_lstFadables[k].fTotalDuration) {
				ms_guaInstance.m_lstFadables[k] = _act;
			} else {
				ms_guaInstance.m_lstFadables.Add(_act);
			}
		} else {
			ms_guaInstance.m_lstFadables.Add(_act);
		}
	}
	
	/// <summary>
	/// Sets a transition to the supplied fading effect, to be done with the supplied easing function, on a set of objects.
	/// The fading is done from the current alpha value of the objects to the supplied one.
	/// </summary>
	/// <param name="_lmkObjs">The list of objects targeted by the fading effect</param>
	/// <param name="_fNewAlpha">The new alpha applied to the object during the transition, in percent.</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void FadeTo(List<MaskableGraphic> _lmkObjs, float _fNewAlpha, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lmkObjs.Count; i++) {
			FadeTo(_lmkObjs[i], _fNewAlpha, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	
	/// <summary>
	/// Sets a transition to the supplied fading-in effect, to be done with the supplied easing function. The fading
	/// is done from the current alpha value of the object to a newly applied one (100%).
	/// </summary>
	/// <param name="_mskObj">The object targeted by the fading effect</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void FadeIn(MaskableGraphic _mskObj, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// A target alpha of 1 means fully opaque.
		FadeTo(_mskObj, 1f, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
	}
	
	/// <summary>
	/// Sets a transition to the supplied fading-in effect, to be done with the supplied easing function, on a set of objects.
	/// The fading is done from the current alpha value of the objects to a newly applied one (100%).
	/// </summary>
	/// <param name="_lmkObjs">The list of objects targeted by the fading effect</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void FadeIn(List<MaskableGraphic> _lmkObjs, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lmkObjs.Count; i++) {
			FadeTo(_lmkObjs[i], 1f, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	
	/// <summary>
	/// Sets a transition to the supplied fading-out effect, to be done with the supplied easing function. The fading
	/// is done from the current alpha value of the object to a newly applied one (0%).
	/// </summary>
	/// <param name="_mskObj">The object targeted by the fading effect</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void FadeOut(MaskableGraphic _mskObj, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		// Passes a near-zero alpha, which FadeTo keeps as given.
		FadeTo(_mskObj, 0.00001f, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
	}
	
	/// <summary>
	/// Sets a transition to the supplied fading-out effect, to be done with the supplied easing function, on a set of objects.
	/// The fading is done from the current alpha value of the objects to a newly applied one (0%).
	/// </summary>
	/// <param name="_lmkObjs">The list of objects targeted by the fading effect</param>
	/// <param name="_fAnimationDuration">The duration of the effect transition, in second</param>
	/// <param name="_aeEaseType">The type of easing function to use</param>
	public static void FadeOut(List<MaskableGraphic> _lmkObjs, float _fBeginTime, float _fAnimationDuration, AnimationEasing _aeEaseType, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
		for (int i = 0; i < _lmkObjs.Count; i++) {
			FadeTo(_lmkObjs[i], 0.00001f, _fBeginTime, _fAnimationDuration, _aeEaseType, _aCallback, _aobjCallbackParams);
		}
	}
	
	/// <summary>
	/// Returns <c>true</c> if the supplied object is current in fading transition.
	/// </summary>
	/// <param name="_mskObj">The object targeted</param>
	public static bool IsFading(MaskableGraphic _mskObj) {
		// Like IsScaling, this also counts fades still in their delay.
		for (int i = 0; i < ms_guaInstance.m_lstFadables.Count; i++) {
			if (ms_guaInstance.m_lstFadables[i].mskObject == _mskObj) {
				return true;
			}
		}
		return false;
	}

  /// <summary>
  /// Activates the TransitionBackground flat colored background, useful to mask complex animations.
  /// Takes a float for the duration of the transition effect.
  /// </summary>
  public static void TransitionBackground(float _fDuration, Action<object> _aCallback = null, object _aobjCallbackParams = null) {
    // Activation comes first, since an inactive overlay would not be visible while its fades run.
    ms_guaInstance.m_goTransitionBackground.SetActive(true);
    // In Unity UI, later siblings draw over earlier ones, so this index places the overlay above
    // siblings with lower indices.
    ms_guaInstance.m_goTransitionBackground.transform.SetSiblingIndex(20);
    // The fade-in starts from the overlay's current alpha and takes the first quarter of the
    // duration. It carries the caller's callback, which therefore runs when the overlay is fully
    // opaque; with a duration of 2, the callback fires at 0.5 s.
    FadeIn(ms_guaInstance.m_goTransitionBackground.GetComponent<MaskableGraphic>(), 0, _fDuration * 0.25f, AnimationEasing.linear, _aCallback: _aCallback, _aobjCallbackParams: _aobjCallbackParams);
    // Although it targets the same graphic, this does not replace the fade-in: its three-quarter
    // delay is not below the fade-in's quarter-length total, so both entries coexist. In the
    // example it runs from 1.5 s to 2 s.
    FadeOut(ms_guaInstance.m_goTransitionBackground.GetComponent<MaskableGraphic>(), _fDuration * 0.75f, _fDuration * 0.25f, AnimationEasing.linear, null, null);
    // Deactivates the overlay after the full duration, once the fade-out has run.
    ms_guaInstance.StartCoroutine(ms_guaInstance.TransBackgroundCallbackEnd(_fDuration));
  }

  /// <summary>
  /// Waits in scaled time, then hides the overlay; it does not remove any fade still queued on it.
  /// </summary>
  public IEnumerator TransBackgroundCallbackEnd(float _fDuration) {
    yield return new WaitForSeconds(_fDuration);
    m_goTransitionBackground.SetActive(false);
  }

  /// <summary>
  /// Fades the TransitionBackground flat colored background into invisibility, indendedly after the transition animation has ended.
  /// </summary>
  public static void ClearTransBackground() {
    // Starts from the overlay's current alpha after a 0.05 s delay and lasts 0.8 s; this does not
    // activate the overlay, so it only shows if it is already active.
    FadeOut(ms_guaInstance.m_goTransitionBackground.GetComponent<MaskableGraphic>(), 0.05f, 0.8f, AnimationEasing.linear);
    // Deactivates the overlay after 0.85 s of scaled time, once its fade-out has ended.
    ms_guaInstance.StartCoroutine(ms_guaInstance.TransBackgroundCallbackEnd(0.85f));
  }

  /// <summary>
  /// Transforms a color defined in hexadecimal into an RGBA Color.
  /// </summary>
  /// <returns>The <see cref="UnityEngine.Color"/>.</returns>
  /// <param name="hex">Hex.</param>
  public static Color HexToColor(string hex) {
    // Reads the first six characters as red, green and blue pairs, so "FF8000" gives 255, 128, 0.
    // A leading '#' is not skipped and makes the parse throw, fewer than six characters also
    // throw, and anything after six characters, including an alpha pair, is ignored.
    byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
    byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
    byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
    // Alpha is always fully opaque; the Color32 converts implicitly to a Color with channels from
    // 0 to 1.
    return new Color32(r, g, b, 255);
  }
}
