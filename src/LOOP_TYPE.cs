/// <summary>
/// Loop modes; NONE is zero, so an unset field reads as NONE.
/// </summary>
public enum LOOP_TYPE 
{ 
	NONE = 0, 
	HARD_LOOP, 
	SOFT_LOOP 
}
