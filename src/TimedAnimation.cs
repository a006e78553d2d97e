/*
 * Holds the state of one timed move of a RectTransform from begin to end X and Y, with timing
 * values, an easing choice, flags, and an optional callback with its argument object.
 */
using UnityEngine;

public struct TimedAnimation
{
	public RectTransform				rctTransform;
	public float						fBeginX;
	public float						fBeginY;
	public float						fEndX; 
	public float						fEndY;
	public float						fElapsedDuration;
	public float						fBeginTime;
	public float						fTotalDuration;
	public float						fAbsoluteStartTime;
	public bool							bStarted;
	public bool							bAbsolute;
	public bool                         bAbsoluteWorldPos;
	public AnimationEasing				aeEaseType;
	public System.Action<object>		actCallback;
	public object 						aobjCallbackParams;
}
