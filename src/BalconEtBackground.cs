/// <summary>
/// Struct pairing two URL strings, one for each named picture.
/// </summary>
public struct BalconEtBackground
{
	public string m_sBackgroundPictureUrl;
	public string m_sBalconPictureUrl;
}
