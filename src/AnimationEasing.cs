/// <summary>
/// Easing choices for animations; linear is zero, so a default value means linear.
/// </summary>
public enum AnimationEasing
{
	linear = 0,
	easeQuadIn,
	easeQuadOut,
	easeCubicIn,
	easeCubicOut,
	easeQuarticIn,
	easeQuarticOut,
	easeCircleIn,
	easeCircleOut
}
