/*
 * Holds the state of one timed alpha change on a UI graphic, with a base color, timing values, an
 * easing choice and an optional callback with its argument.
 */
using UnityEngine;
using UnityEngine.UI;

public struct TimedFadingAnimation
{
	public MaskableGraphic				mskObject;
	public Color                        colBaseColor;
    public float						fBeginAlpha;
	public float						fEndAlpha;
	public float						fElapsedDuration;
	public float						fBeginTime;
	public float						fTotalDuration;
	public float						fAbsoluteStartTime;
	public bool							bStarted;
	public AnimationEasing				aeEaseType;
	public System.Action<object>		actCallback;
	public object 						aobjCallbackParams;
}
