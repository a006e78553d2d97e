/// <summary>
/// Kinds of media content; picture is zero and so the default.
/// </summary>
public enum ContentType 
{ 
	picture, 
	video,
	text,
}
