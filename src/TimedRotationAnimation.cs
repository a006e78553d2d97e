/*
 * Holds the state of one timed angle change on a RectTransform, with timing values, easing, and an
 * optional callback and argument.
 */
using UnityEngine;

public struct TimedRotationAnimation
{
	public RectTransform rctTransform;
	public float fBeginAngle;
	public float fEndAngle; 
	public float fElapsedDuration;
	public float fBeginTime;
	public float fTotalDuration;
	public float fAbsoluteStartTime;
	public bool bStarted;
	public bool bAbsolute;
	public AnimationEasing aeEaseType;
	public System.Action<object> actCallback;
	public object aobjCallbackParams;
}
