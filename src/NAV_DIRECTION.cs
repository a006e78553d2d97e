/// <summary>
/// Two directions; RIGHT is zero, so a default direction is RIGHT.
/// </summary>
public enum NAV_DIRECTION 
{ 
	RIGHT = 0, 
	LEFT 
}
