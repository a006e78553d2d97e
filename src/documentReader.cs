/*
 * Shows one gallery of page images loaded from Resources as gallery/page_N, with the gallery index
 * set statically before the scene loads. Start checks that index and loads the current page and
 * its neighbours. Each frame turns pinch, wheel and drag input into zoom, pan or swipe, refits the
 * page when the aspect ratio changes, and advances any page turn. Buttons and swipes both go
 * through changePage. A turn fades the old page out, swaps textures while the page is invisible,
 * then fades the new one in.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class documentReader : MonoBehaviour {

    public GUISkin m_gskReaderSkin;

    public string[] m_astrGaleries;

    private bool m_bIsValid = false;
    private int m_iNumGaleries = 0;
    private int m_iDisplayedPage = 0;
    private int m_iNextPage = 0;

    private bool m_bLandScape = false;

    public float m_fChangeTime = 2f;
    private bool m_bIsFading = false;
    /// <summary>
    /// False during the fade-out of the old page, true during the fade-in of the new one.
    /// </summary>
    private bool m_bFadeDir = false;
    private float m_fChangeTimer = 0f;
    private float m_fChangeRatio = 0f;

    private float m_fCurResolutionRatio = 0f;
    private float m_fNewResolutionRatio = 0f;
    private Rect m_recPage;
    private Rect m_recFillerLeft;
    private Rect m_recFillerRight;

    private static float m_fButtonWidthRatio = 0.1f;
    private Rect m_recBtnGoLeft;
    private Rect m_recBtnGoRight;
    private Rect m_recBtnBack;

    public Texture2D m_texBtnNavLeft;
    public Texture2D m_texBtnNavRight;
    public Texture2D m_texBtnBack;

    private NAV_DIRECTION m_eDirection;

    public float m_fMaxZoomRatio = 2f;
    /// <summary>
    /// Zoom factor, kept between 1 and m_fMaxZoomRatio. At 1 the page is unzoomed and drags turn
    /// pages instead of panning.
    /// </summary>
    private float m_fScrollWheel = 1f;
    private float m_fCurScrollWheel = 0f; 
    private Vector2 m_v2fPrevMousePos = Vector2.zero;
    /// <summary>
    /// Pan offset in pixels added to the page corner. It builds up over a drag and is clamped to
    /// zero or below.
    /// </summary>
    private Vector2 m_v2fMouseDelta = Vector2.zero;
    private bool m_bGotControls = false;

    private Texture m_texPrevPage = null;
    private Texture m_texCurPage = null;
    private Texture m_texNextPage = null;

    /// <summary>
    /// Static so the menu can set it before this scene loads, and the value carries across the
    /// scene change.
    /// </summary>
    private static int m_iGaleryToDisplay = 0;

    private Color m_colPageColor;
    private GUITexture m_gtexPage;

    private GUISkin m_gskDefaultSkin;

	// Use this for initialization
	void Start () {
        if (m_astrGaleries != null)
        {
            m_iNumGaleries = m_astrGaleries.Length;
        }
        // Each failure branch logs an error and leaves m_bIsValid false, so Update never runs the
        // reader.
        if (m_iNumGaleries > 0)
        {
            if (m_iGaleryToDisplay >= 0 && m_iGaleryToDisplay < m_iNumGaleries)
            {
                gatherPageTextures();
                if (m_texCurPage != null)
                {
                    m_gtexPage = gameObject.GetComponent<GUITexture>();
                    if (m_gtexPage == null)
                    {
                        m_gtexPage = gameObject.AddComponent<GUITexture>();
                    }
                    m_colPageColor = m_gtexPage.color;
                    m_gtexPage.texture = m_texCurPage;
                    // Halved because a turn is a fade-out followed by a fade-in, each lasting this
                    // time, so a setting of 2 gives a two-second turn.
                    m_fChangeTime *= 0.5f;
                    updateRects(false);
                    m_bIsValid = true;
                }
                else
                {
                    Debug.LogError("documentReader.cs (Start) : Galery is empty, can't load.");
                }
            }
            else
            {
                Debug.LogError("documentReader.cs (Start) : Invalid galery to display, can't load.");
            }

        }
        else
        {
            Debug.LogError("documentReader.cs (Start) : No galeries, can't load.");
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (m_bIsValid)
        {
            updateControls();
            updateRects(false);
            if (m_bIsFading)
            {
                updateChange();
            }
        }
    }

    void OnGUI()
    {
        if (m_gskReaderSkin != null)
        {
            // The previous skin is saved and put back at the end so other OnGUI code keeps its own
            // skin.
            m_gskDefaultSkin = GUI.skin;
            GUI.skin = m_gskReaderSkin;
        }

        GUI.Box(m_recFillerLeft, string.Empty, "fillerLeft");
        GUI.Box(m_recFillerRight, string.Empty, "fillerRight");

        if (GUI.Button(m_recBtnBack, m_texBtnBack, "btnGaleryNav"))
        {
            SceneManager.LoadScene(0);
        }

        // Arrows are hidden during a turn. The left one needs an earlier page; the right one needs
        // a loaded next texture, and Unity's object-to-bool test is false when Load found nothing.
        if (!m_bIsFading)
        {
            if (m_iDisplayedPage > 0)
            {
                if (GUI.Button(m_recBtnGoLeft, m_texBtnNavLeft, "label"))
                {
                    changePage(NAV_DIRECTION.LEFT);
                }
            }

            if (m_texNextPage)
            {
                if (GUI.Button(m_recBtnGoRight, m_texBtnNavRight, "btnGaleryNav"))
                {
                    changePage(NAV_DIRECTION.RIGHT);
                }
            }
        }

        if (m_gskReaderSkin != null)
        {
            GUI.skin = m_gskDefaultSkin;
        }
    }

    void changePage(NAV_DIRECTION _eDirection)
    {
        // A running turn is never retargeted. The target page is only recorded here and becomes
        // current when the fade-out ends.
        if (!m_bIsFading)
        {
            m_bIsFading = true;

            if (_eDirection == NAV_DIRECTION.LEFT)
            {
                m_iNextPage = m_iDisplayedPage - 1;
            }
            else
            {
                m_iNextPage = m_iDisplayedPage + 1;
            }

            m_eDirection = _eDirection;

            m_bFadeDir = false;
            m_fChangeTimer = 0f;
        }
    }

    /// <summary>
    /// Resources.Load returns null for a missing asset, so a null next texture marks the last page.
    /// For page 3 of gallery G this loads G/page_2, G/page_3 and G/page_4.
    /// </summary>
    void gatherPageTextures()
    {
        if (m_iDisplayedPage > 0)
        {
            m_texPrevPage = Resources.Load<Texture>(m_astrGaleries[m_iGaleryToDisplay] + "/page_" + (m_iDisplayedPage - 1));
        }
        else
        {
            m_texPrevPage = null;
        }

        m_texCurPage = Resources.Load<Texture>(m_astrGaleries[m_iGaleryToDisplay] + "/page_" + m_iDisplayedPage);
     
        m_texNextPage = Resources.Load<Texture>(m_astrGaleries[m_iGaleryToDisplay] + "/page_" + (m_iDisplayedPage + 1));
    }

    /// <summary>
    /// Runs after m_iDisplayedPage has moved, so the textures shift one slot and only the page
    /// beyond the new one is loaded. Going left from page 5 to 4, next becomes page 5, current
    /// becomes page 4, and page 3 is loaded.
    /// </summary>
    void updatePageTextures()
    {
        if (m_eDirection == NAV_DIRECTION.LEFT)
        {
            m_texNextPage = m_texCurPage;
            m_texCurPage = m_texPrevPage;
            
            if(m_iDisplayedPage > 0)
            {
                m_texPrevPage = Resources.Load<Texture>(m_astrGaleries[m_iGaleryToDisplay] + "/page_" + (m_iDisplayedPage - 1));
            }
            else
            {
                m_texPrevPage = null;
            }
        }
        else
        {
            m_texPrevPage = m_texCurPage;
            m_texCurPage = m_texNextPage;

            m_texNextPage = Resources.Load<Texture>(m_astrGaleries[m_iGaleryToDisplay] + "/page_" + (m_iDisplayedPage + 1));
        }
    }

    void updateControls()
    {
        m_bGotControls = false;

        if (Input.touchCount == 2)
        {
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Pinching in shrinks the finger gap and lowers zoom. From 1.5, fingers going from 300
            // to 200 pixels apart give 1.5 - 100 × 0.001 = 1.4.
            m_fCurScrollWheel = m_fScrollWheel - (prevTouchDeltaMag - touchDeltaMag) * 0.001f;
        }
        else
        {
            m_fCurScrollWheel = m_fScrollWheel + Input.GetAxis("Mouse ScrollWheel");
        }

        if (m_fCurScrollWheel < 1f)
        {
            m_fCurScrollWheel = 1f;
        }
        else if (m_fCurScrollWheel > m_fMaxZoomRatio)
        {
            m_fCurScrollWheel = m_fMaxZoomRatio;
        }
        
        if(m_fCurScrollWheel != m_fScrollWheel)
        {
            m_fScrollWheel = m_fCurScrollWheel;
            m_bGotControls = true;

            // At zoom 1 the pan offset is dropped, since the unzoomed page fills its rectangle
            // exactly.
            if (m_fCurScrollWheel == 1f)
            {
                m_v2fMouseDelta = Vector2.zero;
            }
        }

        // One path serves both mouse drags and single-finger drags, relying on Input.mousePosition
        // following the first touch, which Unity does by default.
        if (Input.touchCount == 1 || Input.GetMouseButton(0))
        {
            if (m_v2fPrevMousePos != Vector2.zero)
            {
                m_v2fMouseDelta += (Vector2)Input.mousePosition - m_v2fPrevMousePos;
                if(m_fCurScrollWheel != 1f)
                {
                    m_bGotControls = true;
                }
                else
                {
                    // A swipe needs a total drag above about 70.7 pixels, a squared length over
                    // 5000. A rightward swipe turns back, and a leftward one turns forward when a
                    // next page exists.
                    if (m_v2fMouseDelta.x != 0f && m_v2fMouseDelta.sqrMagnitude > 5000f)
                    {
                        if (m_v2fMouseDelta.x > 0f && m_iDisplayedPage > 0)
                        {
                            changePage(NAV_DIRECTION.LEFT);
                        }
                        else if (m_v2fMouseDelta.x < 0f && m_texNextPage)
                        {
                            changePage(NAV_DIRECTION.RIGHT);
                        }
                    }
                }
            }

            m_v2fPrevMousePos = Input.mousePosition;
        }
        else
        {
            m_v2fPrevMousePos = Vector2.zero;
            if (m_fCurScrollWheel == 1f)
            {
                m_v2fMouseDelta = Vector2.zero;
            }
        }

        // Pan limits keep the zoomed page over its rectangle, using last frame's inset size. With
        // a 400-pixel-wide page at zoom 1.5 the inset is 600 wide, so the x offset stays between
        // -200 and 0.
        if (m_bGotControls)
        {
            if (m_v2fMouseDelta.x != 0f)
            {
                if (m_v2fMouseDelta.x > 0f)
                {
                    m_v2fMouseDelta.x = 0f;
                }
                else if (m_recPage.xMin + m_gtexPage.pixelInset.width + m_v2fMouseDelta.x <= m_recPage.xMin + m_recPage.width)
                {
                    m_v2fMouseDelta.x = m_recPage.width - m_gtexPage.pixelInset.width;
                }
            }
            if (m_v2fMouseDelta.y != 0f)
            {
                if (m_v2fMouseDelta.y > 0f)
                {
                    m_v2fMouseDelta.y = 0f;
                }
                else if (m_recPage.yMin + m_gtexPage.pixelInset.height + m_v2fMouseDelta.y <= m_recPage.yMin + m_recPage.height)
                {
                    m_v2fMouseDelta.y = m_recPage.height - m_gtexPage.pixelInset.height;
                }
            }

            // The size scales with zoom while the corner is the page corner plus the pan offset,
            // so zooming grows the page away from its xMin, yMin corner.
            m_gtexPage.pixelInset = new Rect(m_recPage.xMin + m_v2fMouseDelta.x, m_recPage.yMin + m_v2fMouseDelta.y, m_recPage.width * m_fScrollWheel, m_recPage.height * m_fScrollWheel);
        }
    }

    void updateRects(bool _bForceUpdate = false)
    {
        m_fNewResolutionRatio = (float)Screen.width / Screen.height;
        if (_bForceUpdate || m_fNewResolutionRatio != m_fCurResolutionRatio)
        {
            float fPageWidth = 0;
            float fPageHeight = 0;
            float fPageX = 0;
            float fPageY = 0;

            // Buttons are squares a tenth of the screen width. On 1000×600 they are 100 pixels,
            // the arrows sit at y 250, and the back button is 5 pixels in from the bottom-left.
            float fBorderSize = Screen.width * m_fButtonWidthRatio;
            m_recBtnGoLeft = new Rect(0, (Screen.height - fBorderSize) * 0.5f, fBorderSize, fBorderSize);
            m_recBtnGoRight = new Rect(Screen.width - fBorderSize, (Screen.height - fBorderSize) * 0.5f, fBorderSize, fBorderSize);
            m_recBtnBack = new Rect(5, Screen.height - fBorderSize - 5, fBorderSize, fBorderSize);

            m_bLandScape = Screen.width > Screen.height;
            // Fit by height in landscape and by width in portrait. If that overflows and gives a
            // negative offset, the other fit is used, so the page fits on both axes. A 2:3 page on
            // 1000×600 gets height 600, width 400 and x 300.
            if (m_bLandScape)
            {
                computeLandscape(ref fPageWidth, ref fPageHeight, ref fPageX, ref fPageY);
                if (fPageX < 0)
                {
                    computePortrait(ref fPageWidth, ref fPageHeight, ref fPageX, ref fPageY);
                }
            }
            else
            {
                computePortrait(ref fPageWidth, ref fPageHeight, ref fPageX, ref fPageY);
                if (fPageY < 0)
                {
                    computeLandscape(ref fPageWidth, ref fPageHeight, ref fPageX, ref fPageY);
                }
            }

            m_recPage = new Rect(fPageX, fPageY, fPageWidth, fPageHeight);

            m_gtexPage.pixelInset = m_recPage;

            m_fCurResolutionRatio = m_fNewResolutionRatio;
        }
    }

    /// <summary>
    /// Fits the current page to the full screen height, centres it horizontally and gives the side
    /// strips to the fillers. computePortrait does the same with the width and the top and bottom
    /// strips.
    /// </summary>
    void computeLandscape(ref float _fPageWidth, ref float _fPageHeight, ref float _fPageX, ref float _fPageY)
    {
        _fPageHeight = Screen.height;
        _fPageY = 0;
        _fPageWidth = _fPageHeight * ((float)m_texCurPage.width / m_texCurPage.height);
        _fPageX = (Screen.width - _fPageWidth) * 0.5f;
        m_recFillerLeft = new Rect(0, 0, _fPageX, Screen.height);
        m_recFillerRight = new Rect(_fPageX + _fPageWidth, 0, Screen.width - (_fPageX + _fPageWidth), Screen.height);
    }

    void computePortrait(ref float _fPageWidth, ref float _fPageHeight, ref float _fPageX, ref float _fPageY)
    {
        _fPageWidth = Screen.width;
        _fPageX = 0;
        _fPageHeight = _fPageWidth * ((float)m_texCurPage.height / m_texCurPage.width);
        _fPageY = (Screen.height - _fPageHeight) * 0.5f;
        m_recFillerLeft = new Rect(0, 0, Screen.width, _fPageY);
        m_recFillerRight = new Rect(0, _fPageY + _fPageHeight, Screen.width, Screen.height - (_fPageY + _fPageHeight));
    }

    /// <summary>
    /// A turn has two phases of m_fChangeTime each: alpha falls from 1 to 0, then rises back to 1
    /// on the new page.
    /// </summary>
    void updateChange()
    {
        m_fChangeTimer += Time.deltaTime;
        m_fChangeRatio = m_fChangeTimer/m_fChangeTime;
                
        if (!m_bFadeDir)
        {
            if (m_fChangeRatio >= 1f)
            {
                // The swap happens at full transparency, which hides the texture change. Zoom and
                // pan are reset, and the rectangles are rebuilt by force because the new page may
                // have a different aspect ratio.
                m_fChangeTimer = 0f;
                m_fChangeRatio = 1f;
                m_bFadeDir = true;
                m_iDisplayedPage = m_iNextPage;
                updatePageTextures();
                m_gtexPage.texture = m_texCurPage;
                m_v2fMouseDelta = Vector2.zero;
                m_fScrollWheel = 1f;
                m_gtexPage.pixelInset = new Rect(m_recPage.xMin + m_v2fMouseDelta.x, m_recPage.yMin + m_v2fMouseDelta.y, m_recPage.width * m_fScrollWheel, m_recPage.height * m_fScrollWheel);

                updateRects(true);
            }
            m_colPageColor.a = Mathf.Lerp(1f, 0f, m_fChangeRatio);
        }
        else
        {
            if (m_fChangeRatio >= 1f)
            {
                m_bIsFading = false;
                m_fChangeRatio = 1f;
            }
            m_colPageColor.a = Mathf.Lerp(0f, 1f, m_fChangeRatio);
        }
        // Only alpha changes. With m_fChangeTime at 1, a quarter second into the fade-out gives
        // alpha 0.75.
        m_gtexPage.color = m_colPageColor;
    }

    /// <summary>
    /// The index is checked only in Start, which logs an error and leaves the reader idle when the
    /// index is outside m_astrGaleries.
    /// </summary>
    public static void setGaleryToDisplay(int _iGaleryIndex)
    {
        m_iGaleryToDisplay = _iGaleryIndex;
    }

    public static int getGaleryToDisplay()
    {
        return m_iGaleryToDisplay;
    }
}
