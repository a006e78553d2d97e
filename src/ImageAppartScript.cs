/*
 * Holds one image or video entry for the apartment gallery, filled in through its setters, and on
 * a click hands that entry to GUIManager.ClickImageAppart.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ImageAppartScript : MonoBehaviour, IPointerClickHandler
{
    private bool m_bIsVideo;

    private bool m_bIsView;

    private bool m_bOpaqueBackground;

    private int m_iIndiceImage;

    private string m_strSrcImage;
    private string m_strSrcVideo;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void SetIsVideo(bool _bIsVideo)
    {
        m_bIsVideo = _bIsVideo;
    }

    public void SetSrcImage(string _strSrcImage)
    {
        m_strSrcImage = _strSrcImage;
    }

    public void SetSrcVideo(string _strSrcVideo)
    {
        m_strSrcVideo = _strSrcVideo;
    }

    public void SetIndice(int _iIndice)
    {
        m_iIndiceImage = _iIndice;
    }

    public void SetView(bool _bIsView)
    {
        m_bIsView = _bIsView;
    }


    public void SetOpaqueBackground(bool _bOpaqueBackground)
    {
        m_bOpaqueBackground = _bOpaqueBackground;
    }

    public void OnPointerClick(PointerEventData eventData)
    {

        if (m_bIsVideo)
        {
            // For a video the video path is passed and the view flag is forced to false; for an
            // image the image path and the stored view flag are passed instead.
            GUIManager.ms_gumInstance.ClickImageAppart(m_strSrcVideo, m_bIsVideo, m_iIndiceImage, false, m_bOpaqueBackground);
        }
        else
        {
            GUIManager.ms_gumInstance.ClickImageAppart(m_strSrcImage, m_bIsVideo, m_iIndiceImage, m_bIsView, m_bOpaqueBackground);
        }
    }
}
