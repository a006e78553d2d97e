/// <summary>
/// Describes one media item: its content type, picture and video URLs, text and display flags.
/// </summary>
public struct MediaData
{
	public ContentType					m_eContentType;
	public string						m_sPictureUrl;
	public string						m_sVideoUrl;
	public string						m_sText;
	public bool							m_bAutoOpen;
	public bool							m_bIsView;
    public bool                         m_bOpaqueBackground;
}
