/*
 * Runs the whole on-screen interface of a building viewer that can switch into a per-apartment
 * view. Start resolves every UI object by name, pushes the menus to their start positions and
 * launches chargerXML. That coroutine reads the XML data into m_dicMenusData and
 * m_dicBalconEtBackground and builds the zoom buttons and layer panels from templates. The public
 * Show/Hide methods then clone media thumbnails, load their textures in coroutines and, when the
 * loaded count reaches the expected total, lay them out with PlaceAllMedias and slide the menu in
 * through GUIAnimator. Each menu keeps a MenuState (opened, minimized, animating) that blocks
 * overlapping animations. Every menu exists in a horizontal and a vertical copy, and
 * m_bHorizontalRes picks which one is used.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUIManager : MonoBehaviour
{
	/// <summary>
	/// Singleton reference assigned in Start. If a second instance starts, it logs an error and the
	/// first instance stays registered.
	/// </summary>
	public static GUIManager ms_gumInstance;
	public Canvas m_canCanvas;
	/// <summary>
	/// Set in the Inspector. It decides which of the day/night buttons is hidden at Start and which
	/// scene CallbackLoadDayNight loads.
	/// </summary>
	public bool m_bDayScene;
	/// <summary>
	/// True while the screen is wider than tall. Update recomputes it when the orientation flips,
	/// and most layout methods read it to choose the Hor or Ver copy of a menu.
	/// </summary>
	public static bool m_bHorizontalRes;
	/// <summary>
	/// Keyed by content id from the XML. Holds the balcony and background picture URLs for that
	/// content. An id that appears twice keeps the values parsed last.
	/// </summary>
	public Dictionary<string, BalconEtBackground> m_dicBalconEtBackground;

	/// <summary>
	/// Cleared by ZoomButtonClicked and ToggleApptViewMenu. Set again by either EnableClick
	/// overload. Other scripts read it through IsClickEnabled.
	/// </summary>
	private bool m_bClickEnabled;
	/// <summary>
	/// True while the building is shown. BuildingToAppartTransition clears it and
	/// AppartToBuildingTransition sets it again. It selects which menus RefreshCanvasOrganisation
	/// rebuilds and which swipes Update acts on.
	/// </summary>
	private bool m_bBuildingViewMode;
	private bool m_bAppartModelCanMove;
	private bool m_bAppartModelCanZoom;
	/// <summary>
	/// Set when the user closes the fullscreen image, so that auto-open media do not pop it open
	/// again. It is cleared whenever a menu is hidden or a new media is clicked.
	/// </summary>
	private bool m_bImageFullscreenClosedByUser;
	private bool m_bImageFullscreenCanMove;
	private bool m_bImageFullscreenIsView;
	private bool m_bReadyCloseMenuWithFinger;
	private bool m_bOpaqueBackgroundFullscreenImage;
	private static bool m_bIsMouseOverZoomBtn;
	/// <summary>
	/// Counts textures that have finished loading for the menu being built. Show*Menu resets it to
	/// 0, and chargerImageAppart compares it with the number of loadable media to decide when
	/// layout can run.
	/// </summary>
	private int m_iNbrImagesToLoad;
	/// <summary>
	/// Index of the media currently shown fullscreen, or -1 when none is. The auto-open code reuses
	/// it to reopen the same media after a menu is rebuilt.
	/// </summary>
	private int m_iIndiceImageFullscreenOpened;
	/// <summary>
	/// Maximum thumbnail width: the app-view menu width minus a margin on each side. It is computed
	/// once in Start.
	/// </summary>
	private float m_fApercuImageAppartWidthMax;
	/// <summary>
	/// Running totals that PlaceAllMedias fills while stacking media. They start at 20 each time it
	/// runs.
	/// </summary>
	private float m_fTotalHeightPanelImages;
	private float m_fTotalWidthPanelImages;
	private string m_sPOISelectedID;
	private string m_sZoomSelectedID;
	/// <summary>
	/// Pointer position recorded when a swipe starts. Update compares it with the current pointer
	/// to classify the swipe.
	/// </summary>
	private Vector2 m_vCoordMouseDownCloseMenu;
	private XmlDocument m_xdocData;
	private XmlNodeList m_nolZooms;
	private XmlNodeList m_nolLayers;
	private XmlNodeList m_nolPois;
	private List<Button> m_lstZoomButtons;
	private GameObject m_goZoomButtonPrefab;
	private GameObject m_goGridZoomButtonHor;
	private GameObject m_goGridZoomButtonVer;
	private GameObject m_goPanelUnAppartPrefab;
	private GameObject m_goPanelTitreUnAppartVer;
	private GameObject m_goGridMenuAppartHor;
	private GameObject m_goGridMenuAppartVer;
	private GameObject m_goCadreGridMenuAppartVer;
	private GameObject m_goPOIMenuHor;
	private GameObject m_goPOIMenuVer;
	private GameObject m_goTitrePOIHor;
	private GameObject m_goTitrePOIVer;
	private GameObject m_goPOIMenuScrollbarHor;
	private GameObject m_goPOIMenuScrollbarVer;
	private GameObject m_goPOIMenuImageHor;
	private GameObject m_goPOIMenuImageVer;
	private GameObject m_goPOIMenuTextHor;
	private GameObject m_goPOIMenuTextVer;
	private GameObject m_goPOIPanelScrollHor;
	private GameObject m_goPOIPanelScrollVer;
	private GameObject m_goApptViewMenuHor;
	private GameObject m_goApptViewMenuVer;
	private GameObject m_goApptViewPanelScrollHor;
	private GameObject m_goApptViewPanelScrollVer;
	private GameObject m_goApptViewMenuTextAppartHor;
	private GameObject m_goApptViewMenuTextAppartVer;
	private GameObject m_goApptViewMenuImageAppartHor;
	private GameObject m_goApptViewMenuImageAppartVer;
	private GameObject m_goApptViewMenuScrollbarHor;
	private GameObject m_goApptViewMenuScrollbarVer;
	private GameObject m_goApptViewBackToBuildingButton;
	private GameObject m_goAddStageButton;
	private GameObject m_goRemoveStageButton;
	private GameObject m_goStageButtonContainerHor;
	private GameObject m_goStageButtonContainerVer;
	private GameObject m_goBackToBuildingButtonContainerHor;
	private GameObject m_goBackToBuildingButtonContainerVer;
	private GameObject m_goBackToMenuButton;
	private GameObject m_goBackToMenuButton_IconHome;
	private GameObject m_goBackToMenuButton_IconBack;
	private GameObject m_goEditStagesContainer;
	private GameObject m_goEditStagesAdd;
	private GameObject m_goEditStagesRemove;
	private GameObject m_goApptViewMenuImageAppartFullscreen;
	private GameObject m_goApptViewMenuImageAppartFullscreenBackground;
	private GameObject m_goApptViewMenuImageAppartFullscreenBackgroundImage;
	private GameObject m_goApptViewMenuImageAppartFullscreenScrollPanel;
	private GameObject m_goApptViewMoveAppartPanel;
	private GameObject m_goButtonDay;
	private GameObject m_goButtonNight;
	private GameObject m_goDayToNightTransitionBackground;
	private GameObject m_goNightToDayTransitionBackground;
	private GameObject m_goVegetationMenu;
	private GameObject m_goPOIButton;
	private GameObject m_goAppartmentBrowserCamera;
	private GameObject m_goBuildingCamera;
	private GameObject m_goSphere360Camera;
	private GameObject m_goSphere360Manager;
	private GameObject m_go360TransitionBackground;
	private GameObject m_goBackFrom360ToBuilding;
	private GameObject m_goNomBatiment;
	private List<GameObject> m_lstPanelAppart;
	private List<GameObject> m_lstImagesAppart;
	private List<GameObject> m_lstImagesPOI;
	/// <summary>
	/// Keyed by layer id or POI id. A layer's MenuContent maps each content id to its media list. A
	/// POI's MenuContent keeps all its media under the single key "poi".
	/// </summary>
	private Dictionary<string, MenuContent> m_dicMenusData;
	/// <summary>
	/// Per zoom id colour set, filled in chargerXML and read by SetZoomButtonColors.
	/// </summary>
	private Dictionary<string, ZoomButtonColorData> m_dicButtonColors;
	private MenuState m_stateMenuZooms;
	private MenuState m_stateMenuApparts;
	private MenuState m_stateMenuPOI;
	private MenuState m_stateMenuApptView;
	private MenuState m_stateMenuVegetation;
	/// <summary>
	/// Parameters of a POI menu opening that is deferred until the previous POI menu has finished
	/// closing. waitBeforeOpenPOI sets them and Update consumes them.
	/// </summary>
	private bool m_bWaitBeforeOpenPOI;
	private bool m_bWBOPStartMinimized;
	/// <summary>
	/// State of the fullscreen fade. The direction flag is true when fading in. Timer and ratio
	/// advance in updateApptFullscreenFade. The two start alphas are the designer-set alphas the
	/// fade ramps toward.
	/// </summary>
	private bool m_bIsApptFullscreenFading;
	private bool m_bApptFullscreenDir;
	private float m_fWBOPWaitDuration;
	private float m_fWBOPAnimDuration;
	private float m_fApptFullScreenTimer;
	private float m_fApptFullScreenRatio;
	private float m_fApptFullScreenScrollStartAlpha;
	private float m_fApptFullScreenImageStartAlpha;
	private Image m_imgApptFullscreenScroll;
	private RawImage m_rimgApptFullscreenBGImage;
	private RawImage m_rimgApptFullscreenImage;
	/// <summary>
	/// Scratch colour. Color is a struct, so graphic.color returns a copy, and the alpha has to be
	/// edited on a local and then assigned back.
	/// </summary>
	private Color m_colTemp;

	/// <summary>
	/// Vertical distance between consecutive zoom buttons, in canvas units.
	/// </summary>
	public float m_fButtonSpacing = 80f;
	/// <summary>
	/// Alpha forced onto all four circle colours of every zoom button.
	/// </summary>
	public float m_fButtonTransparency = 0.8f;
	/// <summary>
	/// Maximum thumbnail height passed to ResizeImage by PlaceAllMedias.
	/// </summary>
	public float m_fApercuImageAppartHeightMax = 200f;
	/// <summary>
	/// Width of one cell of the vertical layer grid, as a percentage of the canvas width. 33 gives
	/// cells about a third of the width.
	/// </summary>
	public float m_fApptMenuButtonSizePercentage = 33f;
	public float m_fMarginImageApptView = 15f;
	/// <summary>
	/// Bounds on the fullscreen image scale. Pinch and wheel steps that would leave this range are
	/// rejected rather than clamped.
	/// </summary>
	public float m_fZoomFactorMin = 0.4f;
	public float m_fZoomFactorMax = 4f;
	/// <summary>
	/// Gap added after every media when PlaceAllMedias stacks them.
	/// </summary>
	public float m_fMediasMargin = 10f;
	/// <summary>
	/// Seconds taken by the fullscreen image fade in or out.
	/// </summary>
	public float m_fFullscreenFadeTime = 0.3f;

	/// <summary>
	/// GameObject.Find only returns active objects, so every object is resolved here before any of
	/// them is deactivated. The order of Find calls followed by SetActive(false) must be kept.
	/// </summary>
	private void Start()
	{
		if (ms_gumInstance != null) {
			Debug.LogError("This class is a singleton and must have only one instance !");
		} else {
			ms_gumInstance = this;
		}

		m_dicBalconEtBackground = new Dictionary<string, BalconEtBackground>();
		m_dicMenusData = new Dictionary<string, MenuContent>();
		m_lstZoomButtons = new List<Button>();
		m_dicButtonColors = new Dictionary<string, ZoomButtonColorData>();
		m_lstPanelAppart = new List<GameObject>();
		m_lstImagesAppart = new List<GameObject>();
		m_lstImagesPOI = new List<GameObject>();

		m_bClickEnabled = true;
		m_bBuildingViewMode = true;
		m_bAppartModelCanMove = true;
		m_bAppartModelCanZoom = true;
		m_bReadyCloseMenuWithFinger = false;
		// Orientation is sampled here once. After that Update keeps it current.
		m_bHorizontalRes = Screen.width > Screen.height;
		m_iIndiceImageFullscreenOpened = -1;

		m_stateMenuZooms = new MenuState();
		m_stateMenuApparts = new MenuState();
		m_stateMenuPOI = new MenuState();
		m_stateMenuApptView = new MenuState();
		m_stateMenuVegetation = new MenuState();
		// The zoom menu starts as opened and minimized. AnimateMenuPOI toggles the minimized flag
		// as the POI menu comes and goes.
		m_stateMenuZooms.m_bOpened = true;
		m_stateMenuZooms.m_bMinimized = true;

		m_vCoordMouseDownCloseMenu = Vector2.zero;
		m_bIsApptFullscreenFading = false;

		m_goZoomButtonPrefab = GameObject.Find("ZoomButton");
		m_goGridZoomButtonHor = GameObject.Find("GridZoomButtonHor");
		m_goGridZoomButtonVer = GameObject.Find("GridZoomButtonVer");

		m_goApptViewMenuHor = GameObject.Find("ApptViewMenuHor");
		m_goApptViewMenuVer = GameObject.Find("ApptViewMenuVer");
		// Zero wait and zero duration shift both app-view menu copies away from their rest
		// positions instantly. The later opening shifts of +1.06 (horizontal) and -1.06 (vertical)
		// in AnimateMenuApptView bring them back.
		GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), -1.06f, 0f, 0f, 0f, AnimationEasing.linear, null, null);
		GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, 1.06f, 0f, 0f, AnimationEasing.linear, null, null);
		// Example: with a 300-unit menu width and a 15-unit margin, thumbnails may be at most 270
		// units wide.
		m_fApercuImageAppartWidthMax = m_goApptViewMenuHor.GetComponent<RectTransform>().sizeDelta.x - m_fMarginImageApptView * 2f;

		m_goApptViewPanelScrollHor = m_goApptViewMenuHor.transform.Find("AppartScrollContainer/PanelScroll").gameObject;
		m_goApptViewPanelScrollVer = m_goApptViewMenuVer.transform.Find("AppartScrollContainer/PanelScroll").gameObject;
		m_goApptViewMenuImageAppartFullscreen = GameObject.Find("ImageAppartFullscreen");
		m_goApptViewMenuImageAppartFullscreenBackground = GameObject.Find("ImageAppartFullscreenBackground");
		m_goApptViewMenuImageAppartFullscreenBackgroundImage = GameObject.Find("ImageAppartFullscreenBackgroundImage");
		m_goApptViewMenuImageAppartFullscreenScrollPanel = GameObject.Find("ImageAppartFullscreenScrollPanel");
		m_goApptViewMenuScrollbarHor = m_goApptViewMenuHor.transform.Find("AppartScrollContainer/ScrollbarAppartView").gameObject;
		m_goApptViewMenuScrollbarVer = m_goApptViewMenuVer.transform.Find("AppartScrollContainer/ScrollbarAppartView").gameObject;
		m_goApptViewMoveAppartPanel = GameObject.Find("MoveAppartPanel");

		// These components and their original alphas are cached so the fade can write the alpha
		// every frame and ramp it back to the designer values.
		m_rimgApptFullscreenBGImage = m_goApptViewMenuImageAppartFullscreenBackgroundImage.GetComponent<RawImage>();
		// Deactivated only after it has been found. AnimateMenuApptView reactivates it when the
		// app view opens, and HideBalconAndBackground hides it again.
		m_goApptViewMenuImageAppartFullscreenBackgroundImage.SetActive(false);
		m_imgApptFullscreenScroll = m_goApptViewMenuImageAppartFullscreenScrollPanel.GetComponent<Image>();
		m_rimgApptFullscreenImage = m_goApptViewMenuImageAppartFullscreen.GetComponent<RawImage>();
		m_fApptFullScreenScrollStartAlpha = m_imgApptFullscreenScroll.color.a;
		m_fApptFullScreenImageStartAlpha = m_rimgApptFullscreenImage.color.a;

		m_goApptViewBackToBuildingButton = GameObject.Find("BackToBuildingButton");
		m_goAddStageButton = GameObject.Find("AddStageButton");
		m_goRemoveStageButton = GameObject.Find("RemoveStageButton");
		m_goStageButtonContainerHor = GameObject.Find("StageButtonContainerHor");
		m_goStageButtonContainerVer = GameObject.Find("StageButtonContainerVer");
		m_goBackToBuildingButtonContainerHor = GameObject.Find("BackToBuildingButtonContainerHor");
		m_goBackToBuildingButtonContainerVer = GameObject.Find("BackToBuildingButtonContainerVer");
		m_goBackToMenuButton = GameObject.Find("BackToMenuButton");
		m_goEditStagesContainer = GameObject.Find("ApptViewCadreStageButtons");
		m_goEditStagesAdd = GameObject.Find("ApptViewAddStageButton");
		m_goEditStagesRemove = GameObject.Find("ApptViewRemoveStageButton");
		m_goBackToMenuButton_IconHome = GameObject.Find("BackToMenuButton_IconHome");
		m_goBackToMenuButton_IconBack = GameObject.Find("BackToMenuButton_IconBack");
		// The back icon stays hidden until a zoom button is chosen. ZoomButtonClicked shows it and
		// goToScene hides it again.
		m_goBackToMenuButton_IconBack.SetActive(false);

		// The stage and back buttons are parented to the containers for the current orientation
		// before those containers are hidden, so they appear in the right place when shown.
		PlaceAppartButtonsInContainer();
		HideStagesButtons();
		HideReturnToBuildingButton();
		HideEditStageContainer();

		// These thumbnail and text objects are templates. They are hidden so only their clones
		// appear, and Show*Menu reactivates them only while cloning.
		m_goApptViewMenuImageAppartHor = m_goApptViewMenuHor.transform.Find("AppartScrollContainer/PanelScroll/ImageAppart").gameObject;
		m_goApptViewMenuImageAppartVer = m_goApptViewMenuVer.transform.Find("AppartScrollContainer/PanelScroll/ImageAppart").gameObject;
		m_goApptViewMenuTextAppartHor = m_goApptViewMenuHor.transform.Find("AppartScrollContainer/PanelScroll/TextAppart").gameObject;
		m_goApptViewMenuTextAppartVer = m_goApptViewMenuVer.transform.Find("AppartScrollContainer/PanelScroll/TextAppart").gameObject;
		m_goApptViewMenuImageAppartHor.SetActive(false);
		m_goApptViewMenuImageAppartVer.SetActive(false);
		m_goApptViewMenuTextAppartHor.SetActive(false);
		m_goApptViewMenuTextAppartVer.SetActive(false);
		m_goApptViewMoveAppartPanel.SetActive(false);
		// False means the image was not closed by the user. The fullscreen panels are deactivated
		// immediately with no fade, and the index stays -1.
		HideImageAppartFullscreen(false);

		m_bWaitBeforeOpenPOI = false;

		m_goButtonDay = GameObject.Find("ButtonDay");
		m_goButtonNight = GameObject.Find("ButtonNight");
		// Only the button that leads to the other time of day stays visible.
		if (m_bDayScene) {
			m_goButtonDay.SetActive(false);
		} else {
			m_goButtonNight.SetActive(false);
		}
		m_goDayToNightTransitionBackground = GameObject.Find("DayToNightTransitionBackground");
		m_goNightToDayTransitionBackground = GameObject.Find("NightToDayTransitionBackground");

		m_goVegetationMenu = GameObject.Find("MenuTypePlante");
		m_goPOIButton = GameObject.Find("POIButton");

		m_goBuildingCamera = GameObject.Find("BuildingCamera");
		m_goSphere360Camera = GameObject.Find("Camera360");
		m_goAppartmentBrowserCamera = GameObject.Find("AppartmentBrowserCamera");
		m_goSphere360Manager = GameObject.Find("Sphere360Manager");
		m_go360TransitionBackground = GameObject.Find("360TransitionBackground");
		m_goBackFrom360ToBuilding = GameObject.Find("BackFrom360ToBuilding");
		// The 360 objects exist only in some scenes. When the camera exists, it is disabled and
		// the image of its return button is hidden until GoToSphere360.
		if (m_goSphere360Camera != null) {
			m_goSphere360Camera.GetComponent<Camera>().enabled = false;
			m_goBackFrom360ToBuilding.GetComponentInChildren<RawImage>().enabled = false;
		}

		m_goNomBatiment = GameObject.Find("NomBatiment");
		// The building name label stays empty until a zoom button is clicked.
		m_goNomBatiment.GetComponent<Text>().text = string.Empty;

		// The XML loads asynchronously. Until it finishes, the layer grids, the POI menu objects
		// and m_goGridMenuAppartVer are still null.
		StartCoroutine(chargerXML());
	}

	/// <summary>
	/// Order within each frame: canvas sizing, orientation check, fullscreen pinch or swipe
	/// gestures, deferred POI opening, the fullscreen fade, then scrollbar visibility.
	/// </summary>
	private void Update()
	{
		CalculateCanvasScale();
		// Runs every frame because the screen width and the canvas scale factor can both change at
		// runtime.
		SetGridAppartVerCellSize(m_fApptMenuButtonSizePercentage);

		// Runs only on the frame the orientation actually flips. It stores the new orientation
		// first so RefreshCanvasOrganisation builds the matching layout.
		if (m_bHorizontalRes && Screen.width < Screen.height || !m_bHorizontalRes && Screen.width > Screen.height) {
			m_bHorizontalRes = Screen.width > Screen.height;
			RefreshCanvasOrganisation();
		}

		// Gestures on the fullscreen image take priority. Swipes that close menus are handled only
		// when no fullscreen image is active.
		if (m_goApptViewMenuImageAppartFullscreen.activeInHierarchy) {
			if (Input.touchCount == 2) {
				// Scrolling is turned off while two fingers pinch, so the pinch does not also drag
				// the image. It is turned back on the first frame the touch count is not 2.
				if (m_bImageFullscreenCanMove) {
					m_bImageFullscreenCanMove = false;
					m_goApptViewMenuImageAppartFullscreenScrollPanel.GetComponent<ScrollRect>().horizontal = false;
					m_goApptViewMenuImageAppartFullscreenScrollPanel.GetComponent<ScrollRect>().vertical = false;
				}

				Touch touchZero = Input.GetTouch(0);
				Touch touchOne = Input.GetTouch(1);
				Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
				Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;
				float fPrevTouchDistance = (touchZeroPrevPos - touchOnePrevPos).magnitude;
				float fTouchDistance = (touchZero.position - touchOne.position).magnitude;
				// The change in finger distance is converted to a scale step. Example: fingers
				// going from 200 px apart to 300 px give -((200-300)*0.001) = +0.1, which enlarges
				// the image.
				float fScaleDelta = -((fPrevTouchDistance - fTouchDistance) * 0.001f);

				RectTransform rtImage = m_goApptViewMenuImageAppartFullscreen.GetComponent<RectTransform>();
				// The step is applied only if the new scale stays strictly between the two bounds.
				// Otherwise the scale stays unchanged this frame.
				if (rtImage.localScale.x + fScaleDelta > m_fZoomFactorMin) {
					if (rtImage.localScale.x + fScaleDelta < m_fZoomFactorMax) {
						rtImage.localScale = rtImage.localScale + new Vector3(fScaleDelta, fScaleDelta, 0f);
					}
				}
			} else if (!m_bImageFullscreenCanMove) {
				m_bImageFullscreenCanMove = true;
				m_goApptViewMenuImageAppartFullscreenScrollPanel.GetComponent<ScrollRect>().horizontal = true;
				m_goApptViewMenuImageAppartFullscreenScrollPanel.GetComponent<ScrollRect>().vertical = true;
			}
		} else if (m_bReadyCloseMenuWithFinger) {
			// The swipe vector is start minus current, so a finger moving right gives a negative x
			// and a finger moving down gives a positive y.
			Vector2 vSwipe = m_vCoordMouseDownCloseMenu - (Vector2)Input.mousePosition;
			// A rightward swipe in horizontal layout, or a downward swipe in vertical layout, of
			// over 30 px and more than twice as long along that axis as across it, maximizes a
			// minimized app-view menu. A swipe exactly along the axis divides by zero, which gives
			// infinity and passes the ratio test.
			if (m_bHorizontalRes && vSwipe.x < -30f && Mathf.Abs(vSwipe.x / vSwipe.y) > 2f || !m_bHorizontalRes && vSwipe.y > 30f && Mathf.Abs(vSwipe.y / vSwipe.x) > 2f) {
				if (!m_bBuildingViewMode && !m_stateMenuApptView.m_bAnimating && m_stateMenuApptView.m_bOpened && m_stateMenuApptView.m_bMinimized) {
					MaximizeApptViewMenu(m_bHorizontalRes);
				}
			} else if (m_bHorizontalRes && vSwipe.x > 30f && Mathf.Abs(vSwipe.x / vSwipe.y) > 2f || !m_bHorizontalRes && vSwipe.y < -30f && Mathf.Abs(vSwipe.y / vSwipe.x) > 2f) {
				if (m_bBuildingViewMode && !m_stateMenuPOI.m_bAnimating && m_stateMenuPOI.m_bOpened) {
					HidePOIMenu();
				}
				if (!m_bBuildingViewMode && !m_stateMenuApptView.m_bAnimating && m_stateMenuApptView.m_bOpened && !m_stateMenuApptView.m_bMinimized) {
					MinimizeApptViewMenu(m_bHorizontalRes);
				}
			}
		}

		// Opens a POI menu that was requested while another one was open, once the old one reports
		// closed and is no longer animating.
		if (m_bWaitBeforeOpenPOI && !m_stateMenuPOI.m_bOpened && !m_stateMenuPOI.m_bAnimating) {
			m_bWaitBeforeOpenPOI = false;
			ShowPOIMenu(m_bWBOPStartMinimized, m_fWBOPWaitDuration, m_fWBOPAnimDuration);
		}

		if (m_bIsApptFullscreenFading) {
			updateApptFullscreenFade();
		}

		// Runs every frame so the scrollbars appear or disappear as soon as content size changes.
		UpdateScrollbarAppartViewMenu();
		UpdateScrollbarPOIMenu();
	}

	/// <summary>
	/// Advances the fade by frame time. Example: with a 0.3 s fade, after 0.15 s the ratio is 0.5.
	/// When closing, the ratio is inverted so the alpha falls from full to 0. A finished close also
	/// deactivates both fullscreen panels. An opaque-background media fades its panel toward alpha
	/// 1 instead of the cached alpha.
	/// </summary>
	private void updateApptFullscreenFade()
	{
		m_fApptFullScreenTimer += Time.deltaTime;
		m_fApptFullScreenRatio = m_fApptFullScreenTimer / m_fFullscreenFadeTime;
		if (m_fApptFullScreenRatio >= 1f) {
			m_bIsApptFullscreenFading = false;
			m_fApptFullScreenRatio = 1f;
			if (!m_bApptFullscreenDir) {
				m_goApptViewMenuImageAppartFullscreenBackground.SetActive(false);
				m_goApptViewMenuImageAppartFullscreenScrollPanel.SetActive(false);
			}
		}
		if (!m_bApptFullscreenDir) {
			m_fApptFullScreenRatio = 1f - m_fApptFullScreenRatio;
		}

		m_colTemp = m_imgApptFullscreenScroll.color;
		m_colTemp.a = (m_bOpaqueBackgroundFullscreenImage ? 1f : m_fApptFullScreenScrollStartAlpha) * m_fApptFullScreenRatio;
		m_imgApptFullscreenScroll.color = m_colTemp;

		m_colTemp = m_rimgApptFullscreenImage.color;
		m_colTemp.a = m_fApptFullScreenImageStartAlpha * m_fApptFullScreenRatio;
		m_rimgApptFullscreenImage.color = m_colTemp;
	}

	private void CalculateCanvasScale()
	{
	}

	/// <summary>
	/// Moves content to the copy for the new orientation. Each open menu is first closed on the old
	/// copy, with the direction argument set to the previous orientation. Its clones are then
	/// re-laid out into the new copy, and PlaceAllMedias reopens it. POI clones survive because
	/// m_bOpened stays true, so AnimPOIMenuCloseFinished does not destroy them.
	/// </summary>
	private void RefreshCanvasOrganisation()
	{
		if (m_bHorizontalRes) {
			if (m_bBuildingViewMode) {
				TransferZoomButtons(true);
				// The layer menu is rebuilt only when the current zoom level shows layers.
				if (CameraMovements.m_singleton.m_aZooms[(int)CameraMovements.m_eCurZoom].m_bDisplayLayers) {
					// Hides the vertical copy (false), because the layout was vertical until this
					// frame. Then the panels move to the horizontal grid and reopen.
					HideMenuAppart(false, false, 0f, 0f);
					TransferPanelAppart(true);
					ShowMenuAppart(0f, 0f);
				}
				if (m_stateMenuPOI.m_bOpened && !m_stateMenuPOI.m_bAnimating && m_lstImagesPOI.Count > 0) {
					AnimateMenuPOI(false, false, 0f, 0.05f);
					PlaceAllMedias(m_goPOIPanelScrollHor, m_goPOIMenuHor, false, m_bHorizontalRes, false, 0f, 0.05f);
				}
			} else {
				PlaceAppartButtonsInContainer();
				if (m_stateMenuApptView.m_bOpened && !m_stateMenuApptView.m_bAnimating && m_lstImagesAppart.Count > 0) {
					// Passing !minimized closes the menu from whichever position it is in, and the
					// last argument keeps the minimized flag. PlaceAllMedias then reopens it in
					// that same state.
					AnimateMenuApptView(false, false, !m_stateMenuApptView.m_bMinimized, 0f, 0.05f, m_stateMenuApptView.m_bMinimized);
					PlaceAllMedias(m_goApptViewPanelScrollHor, m_goApptViewMenuHor, true, m_bHorizontalRes, m_stateMenuApptView.m_bMinimized, 0f, 0.05f);
				}
			}
		} else if (m_bBuildingViewMode) {
			TransferZoomButtons(false);
			if (CameraMovements.m_singleton.m_aZooms[(int)CameraMovements.m_eCurZoom].m_bDisplayLayers) {
				HideMenuAppart(false, true, 0f, 0f);
				TransferPanelAppart(false);
				ShowMenuAppart(0f, 0f);
			}
			if (m_stateMenuPOI.m_bOpened && !m_stateMenuPOI.m_bAnimating && m_lstImagesPOI.Count > 0) {
				AnimateMenuPOI(false, true, 0f, 0.05f);
				PlaceAllMedias(m_goPOIPanelScrollVer, m_goPOIMenuVer, false, m_bHorizontalRes, false, 0f, 0.05f);
			}
		} else {
			PlaceAppartButtonsInContainer();
			if (m_stateMenuApptView.m_bOpened && !m_stateMenuApptView.m_bAnimating && m_lstImagesAppart.Count > 0) {
				AnimateMenuApptView(false, true, !m_stateMenuApptView.m_bMinimized, 0f, 0.05f, m_stateMenuApptView.m_bMinimized);
				PlaceAllMedias(m_goApptViewPanelScrollVer, m_goApptViewMenuVer, true, m_bHorizontalRes, m_stateMenuApptView.m_bMinimized, 0f, 0.05f);
			}
		}

		// A playing video is resized to fit the new orientation.
		if (lireVideo.IsPlaying()) {
			lireVideo.RefreshSize();
		}
	}

	/// <summary>
	/// Acts only in building mode. AppartToBuildingTransition sets the mode first, so this
	/// re-enables the grids there but does nothing in BuildingToAppartTransition.
	/// </summary>
	private void RefreshMenusToActivate()
	{
		if (m_bBuildingViewMode) {
			m_goGridZoomButtonHor.SetActive(true);
			m_goGridZoomButtonVer.SetActive(true);
			m_goGridMenuAppartHor.SetActive(true);
			m_goCadreGridMenuAppartVer.SetActive(true);
		}
	}

	/// <summary>
	/// Acts only outside building mode. It hides the grids at the end of BuildingToAppartTransition
	/// and does nothing in AppartToBuildingTransition.
	/// </summary>
	private void RefreshMenusToDesactivate()
	{
		if (!m_bBuildingViewMode) {
			m_goGridZoomButtonHor.SetActive(false);
			m_goGridZoomButtonVer.SetActive(false);
			m_goGridMenuAppartHor.SetActive(false);
			m_goCadreGridMenuAppartVer.SetActive(false);
		}
	}

	/// <summary>
	/// The stage buttons and the back button are shared between orientations and are reparented
	/// into the containers of the current orientation.
	/// </summary>
	private void PlaceAppartButtonsInContainer()
	{
		if (m_bHorizontalRes) {
			m_goAddStageButton.transform.SetParent(m_goStageButtonContainerHor.transform);
			m_goRemoveStageButton.transform.SetParent(m_goStageButtonContainerHor.transform);
			m_goApptViewBackToBuildingButton.transform.SetParent(m_goBackToBuildingButtonContainerHor.transform);
		} else {
			m_goAddStageButton.transform.SetParent(m_goStageButtonContainerVer.transform);
			m_goRemoveStageButton.transform.SetParent(m_goStageButtonContainerVer.transform);
			m_goApptViewBackToBuildingButton.transform.SetParent(m_goBackToBuildingButtonContainerVer.transform);
		}
	}

	/// <summary>
	/// Completion callback of every app-view slide. Clearing the flag lets Show, Hide and the swipe
	/// gestures act again.
	/// </summary>
	private void AnimApptViewMenuFinished(object _objParam)
	{
		m_stateMenuApptView.m_bAnimating = false;
	}

	/// <summary>
	/// Runs when the POI menu has finished opening. It looks for the first media with autoOpen and
	/// shows it fullscreen. It skips this if the user closed the fullscreen view, the panel is
	/// already visible or a video is playing. A remembered fullscreen index replaces the found
	/// index. The loop stops right after the first autoOpen media, so at most one media is opened.
	/// </summary>
	private void AnimPOIMenuFinished(object _objParam)
	{
		List<MediaData> lstPoiMedias = m_dicMenusData[m_sPOISelectedID].m_dicMediaData["poi"];
		int iMedia = 0;
		bool bNoAutoOpen = true;
		while (bNoAutoOpen && iMedia < lstPoiMedias.Count) {
			bNoAutoOpen = !lstPoiMedias[iMedia].m_bAutoOpen;
			if (!bNoAutoOpen && !m_bImageFullscreenClosedByUser && !m_goApptViewMenuImageAppartFullscreenScrollPanel.activeInHierarchy && !lireVideo.IsPlaying()) {
				if (m_iIndiceImageFullscreenOpened != -1) {
					iMedia = m_iIndiceImageFullscreenOpened;
				}
				MediaData media = lstPoiMedias[iMedia];
				if (media.m_eContentType == ContentType.picture) {
					ClickImageAppart(media.m_sPictureUrl, false, m_iIndiceImageFullscreenOpened, media.m_bIsView, media.m_bOpaqueBackground);
				} else if (media.m_eContentType == ContentType.video) {
					ClickImageAppart(media.m_sVideoUrl, true, m_iIndiceImageFullscreenOpened, false, media.m_bOpaqueBackground);
				}
			}
			iMedia++;
		}
		m_stateMenuPOI.m_bAnimating = false;
	}

	/// <summary>
	/// Clones are destroyed only if the menu is still flagged closed. During an orientation rebuild
	/// the flag stays true, so the same clones are reused. Unused textures are then released and
	/// the model may move again.
	/// </summary>
	private void AnimPOIMenuCloseFinished(object _objParam)
	{
		m_stateMenuPOI.m_bAnimating = false;
		if (!m_stateMenuPOI.m_bOpened) {
			for (int iImage = 0; iImage < m_lstImagesPOI.Count; iImage++) {
				Object.DestroyImmediate(m_lstImagesPOI[iImage]);
			}
			m_lstImagesPOI.Clear();
			Resources.UnloadUnusedAssets();
			m_goApptViewMoveAppartPanel.SetActive(false);
			m_bAppartModelCanMove = true;
		}
	}

	/// <summary>
	/// Selected and unselected states share the text colour and differ in outline and circle
	/// colours. The selected outline uses the text colour itself.
	/// </summary>
	private void SetZoomButtonColors(Button _butZoomButton, string _sZoomButtonID, bool _bIsSelected)
	{
		Text txtLabel = _butZoomButton.GetComponentInChildren<Text>();
		ZoomButtonColorData colorData = m_dicButtonColors[_sZoomButtonID];
		Image imgCircleIn = _butZoomButton.transform.Find("CircleIn").GetComponent<Image>();
		Image imgCircleOut = _butZoomButton.transform.Find("CircleOut").GetComponent<Image>();
		if (_bIsSelected) {
			txtLabel.color = colorData.m_cTextColor;
			txtLabel.GetComponent<Outline>().effectColor = colorData.m_cTextColor;
			imgCircleIn.color = colorData.m_cCircleInSelectedColor;
			imgCircleOut.color = colorData.m_cCircleOutSelectedColor;
		} else {
			txtLabel.color = colorData.m_cTextColor;
			txtLabel.GetComponent<Outline>().effectColor = colorData.m_cTextOutlineColor;
			imgCircleIn.color = colorData.m_cCircleInColor;
			imgCircleOut.color = colorData.m_cCircleOutColor;
		}
	}

	/// <summary>
	/// Opening scans the apartment's media for the first autoOpen entry. If it finds one, it forces
	/// a full rather than minimized open and shows that media fullscreen, unless the user closed
	/// it. The shift amounts pair up: a minimized open of 0.12 (or -0.16) plus a maximize of 0.94
	/// (or -0.9) equals the full 1.06. Closing shifts by -1.06 or -0.12 (or +1.06 or +0.16), which
	/// returns the menu to its start offset.
	/// </summary>
	private void AnimateMenuApptView(bool _bOpen, bool _bHorizontalRes, bool _bStartMinimized, float _fWaitDuration = 0f, float _fAnimDuration = 0.1f, bool _bKeepMinimizedAfter = false)
	{
		if (_bOpen) {
			m_stateMenuApptView.m_bAnimating = true;
			m_goApptViewMenuImageAppartFullscreenBackgroundImage.SetActive(true);

			string sAppartName = AppartmentBrowser.ms_strAppartmentName;
			List<MediaData> lstMedias = m_dicMenusData[AppartmentBrowser.ms_strAppartmentSize].m_dicMediaData[sAppartName];
			int iMedia = 0;
			bool bAutoOpen = false;
			while (!bAutoOpen && iMedia < lstMedias.Count) {
				bAutoOpen = lstMedias[iMedia].m_bAutoOpen;
				if (bAutoOpen) {
					_bStartMinimized = false;
					// Re-applies the user-closed state. If the user had closed the image, the
					// index is forgotten and a close fade starts. Otherwise the panels are hidden
					// at once so the chosen media can reopen cleanly.
					HideImageAppartFullscreen(m_bImageFullscreenClosedByUser);
					if (!m_bImageFullscreenClosedByUser) {
						if (m_iIndiceImageFullscreenOpened != -1) {
							iMedia = m_iIndiceImageFullscreenOpened;
						}
						MediaData media = lstMedias[iMedia];
						if (media.m_eContentType == ContentType.picture) {
							ClickImageAppart(media.m_sPictureUrl, false, m_iIndiceImageFullscreenOpened, media.m_bIsView, media.m_bOpaqueBackground);
						} else if (media.m_eContentType == ContentType.video) {
							ClickImageAppart(media.m_sVideoUrl, true, m_iIndiceImageFullscreenOpened, false, media.m_bOpaqueBackground);
						}
					}
				}
				iMedia++;
			}

			if (_bStartMinimized) {
				if (_bHorizontalRes) {
					GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), 0.12f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimApptViewMenuFinished, null);
				} else {
					GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, -0.16f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimApptViewMenuFinished, null);
				}
				// A minimized menu shows only its edge, so its thumbnails are deactivated.
				// SetAppartMenuMinimized(false) reactivates them.
				foreach (GameObject goImage in m_lstImagesAppart) {
					goImage.SetActive(false);
				}
			} else if (_bHorizontalRes) {
				GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), 1.06f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimApptViewMenuFinished, null);
			} else {
				GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, -1.06f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimApptViewMenuFinished, null);
			}
			SetAppartMenuMinimized(_bStartMinimized);
		} else {
			// In the closing branch, _bStartMinimized means the menu is currently fully open, and
			// _bKeepMinimizedAfter lets the caller preserve the minimized state for a rebuild.
			if (_bKeepMinimizedAfter) {
				m_stateMenuApptView.m_bMinimized = true;
			}

			// The scroll positions are reset to the same start values PlaceAllMedias uses, so a
			// reopened menu starts at its first media.
			Scrollbar scrollbarHor = m_goApptViewMenuScrollbarHor.transform.parent.GetComponentInChildren<Scrollbar>();
			if (scrollbarHor != null) {
				scrollbarHor.value = 1f;
			}
			Scrollbar scrollbarVer = m_goApptViewMenuScrollbarVer.transform.parent.GetComponentInChildren<Scrollbar>();
			if (scrollbarVer != null) {
				scrollbarVer.value = 0f;
			}

			if (_bStartMinimized) {
				if (_bHorizontalRes) {
					GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), -1.06f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimApptViewMenuFinished, null);
				} else {
					GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, 1.06f, _fWaitDuration, _fAnimDuration, AnimationEasing.linear, AnimApptViewMenuFinished, null);
				}
			} else if (_bHorizontalRes) {
				GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), -0.12f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimApptViewMenuFinished, null);
			} else {
				GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, 0.16f, _fWaitDuration, _fAnimDuration, AnimationEasing.linear, AnimApptViewMenuFinished, null);
			}
		}
	}

	/// <summary>
	/// Marks the POI menu as animating until the callback clears it. Opening slides the menu by 1.2
	/// and moves the zoom button grid by the menu's width in the same direction. Closing reverses
	/// both moves with equal amounts and takes the zoom menu's minimized flag back to true. The
	/// close callback destroys the clones when the menu is flagged closed.
	/// </summary>
	private void AnimateMenuPOI(bool _bOpen, bool _bHorizontalRes, float _fWaitDuration = 0.2f, float _fAnimDuration = 0.5f)
	{
		m_stateMenuPOI.m_bAnimating = true;
		if (_bOpen) {
			m_stateMenuZooms.m_bMinimized = false;
			if (_bHorizontalRes) {
				GUIAnimator.Shift(m_goPOIMenuHor.GetComponent<RectTransform>(), 1.2f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.linear, AnimPOIMenuFinished, null);
				GUIAnimator.Move(m_goGridZoomButtonHor.GetComponent<RectTransform>(), m_goPOIMenuHor.GetComponent<RectTransform>().sizeDelta.x, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			} else {
				GUIAnimator.Shift(m_goPOIMenuVer.GetComponent<RectTransform>(), 0f, -1.2f, _fWaitDuration, _fAnimDuration, AnimationEasing.linear, AnimPOIMenuFinished, null);
				GUIAnimator.Move(m_goGridZoomButtonVer.GetComponent<RectTransform>(), 0f, -m_goPOIMenuVer.GetComponent<RectTransform>().sizeDelta.y, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			}
		} else {
			m_stateMenuZooms.m_bMinimized = true;

			Scrollbar scrollbarHor = m_goPOIMenuScrollbarHor.transform.parent.GetComponentInChildren<Scrollbar>();
			if (scrollbarHor != null) {
				scrollbarHor.value = 1f;
			}
			Scrollbar scrollbarVer = m_goPOIMenuScrollbarVer.transform.parent.GetComponentInChildren<Scrollbar>();
			if (scrollbarVer != null) {
				scrollbarVer.value = 0f;
			}

			if (_bHorizontalRes) {
				GUIAnimator.Shift(m_goPOIMenuHor.GetComponent<RectTransform>(), -1.2f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, AnimPOIMenuCloseFinished, null);
				GUIAnimator.Move(m_goGridZoomButtonHor.GetComponent<RectTransform>(), -m_goPOIMenuHor.GetComponent<RectTransform>().sizeDelta.x, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			} else {
				GUIAnimator.Shift(m_goPOIMenuVer.GetComponent<RectTransform>(), 0f, 1.2f, _fWaitDuration, _fAnimDuration, AnimationEasing.linear, AnimPOIMenuCloseFinished, null);
				GUIAnimator.Move(m_goGridZoomButtonVer.GetComponent<RectTransform>(), 0f, m_goPOIMenuVer.GetComponent<RectTransform>().sizeDelta.y, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			}
		}
	}

	/// <summary>
	/// Counts only pictures and videos, because text media load nothing. Example: picture, text,
	/// video gives 2. An unknown id or group makes the dictionary lookup throw.
	/// </summary>
	private int LoadableMediaAmount(string _sID, string _strGroup)
	{
		int iLoadable = 0;
		foreach (MediaData media in m_dicMenusData[_sID].m_dicMediaData[_strGroup]) {
			if (media.m_eContentType == ContentType.picture || media.m_eContentType == ContentType.video) {
				iLoadable++;
			}
		}
		return iLoadable;
	}

	/// <summary>
	/// Lays out every clone in one column (horizontal layout) or one row (vertical layout),
	/// starting 20 units in and separated by m_fMediasMargin. The panel is first sized from the
	/// current clone sizes. Thumbnails are then resized, and afterwards the panel grows to the
	/// running total if that is larger. Finally the menu opens.
	/// </summary>
	private void PlaceAllMedias(GameObject _goPanelScroll, GameObject _goMenu, bool _bAppartMode, bool _bHorizontalRes, bool _bStartMinimized = false, float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		List<GameObject> lstMedias = _bAppartMode ? m_lstImagesAppart : m_lstImagesPOI;
		m_fTotalHeightPanelImages = 20f;
		m_fTotalWidthPanelImages = 20f;

		Scrollbar scrollbar = _goPanelScroll.transform.parent.GetComponentInChildren<Scrollbar>();
		if (scrollbar != null) {
			if (_bHorizontalRes) {
				scrollbar.value = 1f;
			} else {
				scrollbar.value = 0f;
			}
		}

		RectTransform rtPanelScroll = _goPanelScroll.GetComponent<RectTransform>();
		rtPanelScroll.sizeDelta = new Vector2(rtPanelScroll.sizeDelta.x, 20f);

		float fPanelWidth = 20f;
		float fPanelHeight = 20f;
		if (_bHorizontalRes) {
			foreach (GameObject goMedia in lstMedias) {
				// Example, horizontal layout with a 10-unit margin: two clones 100 and 150 high
				// give a first panel height of 20+110+160 = 290.
				fPanelHeight += goMedia.GetComponent<RectTransform>().sizeDelta.y + m_fMediasMargin;
			}
			rtPanelScroll.sizeDelta = new Vector2(rtPanelScroll.sizeDelta.x, fPanelHeight);
		} else {
			foreach (GameObject goMedia in lstMedias) {
				fPanelWidth += goMedia.GetComponent<RectTransform>().sizeDelta.x + m_fMediasMargin;
			}
			rtPanelScroll.sizeDelta = new Vector2(fPanelWidth, rtPanelScroll.sizeDelta.y);
		}

		foreach (GameObject goMedia in lstMedias) {
			bool bIsText = goMedia.GetComponent<Text>() != null;
			RectTransform rtMedia = goMedia.GetComponent<RectTransform>();

			// Thumbnails whose texture loaded are fitted to the thumbnail limits. Text clones and
			// failed loads keep their template size.
			if (!bIsText && goMedia.GetComponent<RawImage>().texture != null) {
				RawImage rimgMedia = goMedia.GetComponent<RawImage>();
				ResizeImage(rimgMedia.texture.width, rimgMedia.texture.height, (int)m_fApercuImageAppartWidthMax, (int)m_fApercuImageAppartHeightMax, rimgMedia.rectTransform, true, true);
			}

			// Each clone is positioned while it is a child of the menu and then reparented.
			// SetParent keeps the world position, so the offset computed against the menu carries
			// into the scroll panel. The scale is reset to 1 before positioning.
			rtMedia.SetParent(_goMenu.transform);
			rtMedia.localScale = Vector3.one;
			if (_bHorizontalRes) {
				// Horizontal layout: centred across the panel and placed below the running height.
				// Example: margin 10 and running height 20 put the first clone at y = -30. After a
				// 100-high clone the total becomes 130, so the next clone sits at y = -140.
				rtMedia.localPosition = new Vector3(rtPanelScroll.sizeDelta.x / 2f - rtMedia.sizeDelta.x / 2f, -m_fTotalHeightPanelImages - m_fMediasMargin, 0f);
			} else {
				rtMedia.localPosition = new Vector3(m_fTotalWidthPanelImages, rtPanelScroll.sizeDelta.y / 2f + (rtMedia.sizeDelta.y / 2f - 140f), 0f);
			}

			rtMedia.SetParent(_goPanelScroll.transform);
			if (!bIsText) {
				m_fTotalWidthPanelImages += rtMedia.sizeDelta.x + m_fMediasMargin;
				m_fTotalHeightPanelImages += rtMedia.sizeDelta.y + m_fMediasMargin;
			} else {
				// In the row layout, text advances the run by a fixed 300 units. In the column
				// layout it advances by its preferred text height.
				m_fTotalWidthPanelImages += 300f;
				m_fTotalHeightPanelImages += goMedia.GetComponent<Text>().preferredHeight + m_fMediasMargin;
			}
		}

		Vector2 vPanelSize = rtPanelScroll.sizeDelta;
		if (m_bHorizontalRes && vPanelSize.y < m_fTotalHeightPanelImages) {
			vPanelSize.y = m_fTotalHeightPanelImages;
		} else if (!m_bHorizontalRes && vPanelSize.x < m_fTotalWidthPanelImages) {
			vPanelSize.x = m_fTotalWidthPanelImages;
		}
		rtPanelScroll.sizeDelta = vPanelSize;

		// In apartment mode, ClearTransBackground runs even when there is nothing to show. The
		// menu opens only when at least one clone exists.
		if (_bAppartMode) {
			if (m_lstImagesAppart.Count > 0) {
				UpdateScrollbarAppartViewMenu();
				AnimateMenuApptView(true, _bHorizontalRes, _bStartMinimized, _fWaitDuration, _fAnimDuration, false);
			}
			GUIAnimator.ClearTransBackground();
		} else if (m_lstImagesPOI.Count > 0) {
			UpdateScrollbarPOIMenu();
			AnimateMenuPOI(true, _bHorizontalRes, _fWaitDuration, _fAnimDuration);
		}
	}

	/// <summary>
	/// A minimized menu cannot scroll along its own axis. Maximizing re-enables scrolling and
	/// reactivates the thumbnails hidden when it was minimized.
	/// </summary>
	private void SetAppartMenuMinimized(bool _bMinimized)
	{
		if (_bMinimized) {
			m_goApptViewMenuHor.GetComponentInChildren<ScrollRect>().vertical = false;
			m_goApptViewMenuVer.GetComponentInChildren<ScrollRect>().horizontal = false;
			m_stateMenuApptView.m_bMinimized = true;
		} else {
			m_goApptViewMenuHor.GetComponentInChildren<ScrollRect>().vertical = true;
			m_goApptViewMenuVer.GetComponentInChildren<ScrollRect>().horizontal = true;
			foreach (GameObject goImage in m_lstImagesAppart) {
				goImage.SetActive(true);
			}
			m_stateMenuApptView.m_bMinimized = false;
		}
	}

	/// <summary>
	/// Moves every zoom button to the grid of the target orientation. SetParentUI resets their
	/// scale.
	/// </summary>
	private void TransferZoomButtons(bool _bToHorizontal)
	{
		if (_bToHorizontal) {
			foreach (Button butZoom in m_lstZoomButtons) {
				SetParentUI(butZoom.transform, m_goGridZoomButtonHor.transform);
			}
		} else {
			foreach (Button butZoom in m_lstZoomButtons) {
				SetParentUI(butZoom.transform, m_goGridZoomButtonVer.transform);
			}
		}
		m_goButtonNight.transform.SetParent(m_goGridZoomButtonHor.transform);
	}

	/// <summary>
	/// Moves all layer panels into the grid of the target orientation. RefreshCanvasOrganisation
	/// and EnableClick call it before reopening the layer menu.
	/// </summary>
	private void TransferPanelAppart(bool _bToHorizontal)
	{
		if (_bToHorizontal) {
			foreach (GameObject goPanel in m_lstPanelAppart) {
				SetParentUI(goPanel.transform, m_goGridMenuAppartHor.transform);
			}
		} else {
			foreach (GameObject goPanel in m_lstPanelAppart) {
				SetParentUI(goPanel.transform, m_goGridMenuAppartVer.transform);
			}
		}
	}

	/// <summary>
	/// Converts the percentage into canvas units. Example: a 1080 px screen with scale factor 1.5
	/// is 720 units wide, and 720 / (100/33) ≈ 237.6 per cell. Cell height is fixed at 32. The grid
	/// is null until the XML has loaded, hence the check.
	/// </summary>
	private void SetGridAppartVerCellSize(float _fOneCellWidthPerentage)
	{
		if (m_goGridMenuAppartVer != null) {
			m_goGridMenuAppartVer.GetComponent<GridLayoutGroup>().cellSize = new Vector2(Screen.width / m_canCanvas.scaleFactor / (100f / _fOneCellWidthPerentage), 32f);
		}
	}

	/// <summary>
	/// Completion callback of MinimizeApptViewMenu. The thumbnails are hidden only once the slide
	/// has finished.
	/// </summary>
	public void DesactivateAppartMenuMedias(object _objParam)
	{
		foreach (GameObject goImage in m_lstImagesAppart) {
			goImage.SetActive(false);
		}
	}

	/// <summary>
	/// Clicks are blocked until EnableClick is called. Every button is recoloured so that only the
	/// clicked id shows selected colours. The clicked button's label becomes the building name, and
	/// the back icon appears.
	/// </summary>
	public void ZoomButtonClicked(string _sZoomButtonID)
	{
		DisableClick();
		string sButtonName = string.Empty;
		for (int iButton = 0; iButton < m_lstZoomButtons.Count; iButton++) {
			bool bIsClicked = m_lstZoomButtons[iButton].GetComponent<ButtonScript>().m_sID == _sZoomButtonID;
			SetZoomButtonColors(m_lstZoomButtons[iButton], m_lstZoomButtons[iButton].GetComponent<ButtonScript>().m_sID, bIsClicked);
			if (m_lstZoomButtons[iButton].GetComponent<ButtonScript>().m_sID == _sZoomButtonID) {
				sButtonName = m_lstZoomButtons[iButton].GetComponentInChildren<Text>().text;
			}
		}
		m_sZoomSelectedID = _sZoomButtonID;
		m_goNomBatiment.GetComponent<Text>().text = sButtonName;
		m_goBackToMenuButton_IconBack.SetActive(true);
	}

	public string getZoomButtonID()
	{
		return m_sZoomSelectedID;
	}

	/// <summary>
	/// When the previous zoom level showed layers, the panels are reparented for the current
	/// orientation and the layer menu slides back in before clicks are allowed again.
	/// </summary>
	public void EnableClick(ZOOM_VALUE _ePrevZoom)
	{
		if (CameraMovements.m_singleton.m_aZooms[(int)_ePrevZoom].m_bDisplayLayers) {
			TransferPanelAppart(m_bHorizontalRes);
			ShowMenuAppart(0f, 0.1f);
		}
		m_bClickEnabled = true;
	}

	/// <summary>
	/// The opened flag guards against a second call moving the grid twice. The layout inputs are
	/// recalculated first so preferredHeight reflects the current panels. The vertical copy also
	/// travels one cell height plus the title height.
	/// </summary>
	public void ShowMenuAppart(float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		if (!m_stateMenuApparts.m_bOpened) {
			m_stateMenuApparts.m_bOpened = true;
			if (m_bHorizontalRes) {
				GridLayoutGroup gridHor = m_goGridMenuAppartHor.GetComponent<GridLayoutGroup>();
				gridHor.CalculateLayoutInputHorizontal();
				gridHor.CalculateLayoutInputVertical();
				GUIAnimator.Move(m_goGridMenuAppartHor.GetComponent<RectTransform>(), 0f, gridHor.preferredHeight, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			} else {
				GridLayoutGroup gridVer = m_goCadreGridMenuAppartVer.GetComponentInChildren<GridLayoutGroup>();
				gridVer.CalculateLayoutInputHorizontal();
				gridVer.CalculateLayoutInputVertical();
				GUIAnimator.Move(m_goCadreGridMenuAppartVer.GetComponent<RectTransform>(), 0f, gridVer.preferredHeight + m_goGridMenuAppartVer.GetComponent<GridLayoutGroup>().cellSize.y + m_goPanelTitreUnAppartVer.GetComponent<RectTransform>().sizeDelta.y, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			}
		}
	}

	/// <summary>
	/// Mirror of ShowMenuAppart with negated distances. The orientation is explicit so callers can
	/// hide the copy that belonged to the previous orientation. Panels are reset only when asked.
	/// </summary>
	public void HideMenuAppart(bool _bNeedHideLayers, bool _bHorizontal, float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		if (m_stateMenuApparts.m_bOpened) {
			m_stateMenuApparts.m_bOpened = false;
			if (_bHorizontal) {
				GridLayoutGroup gridHor = m_goGridMenuAppartHor.GetComponent<GridLayoutGroup>();
				gridHor.CalculateLayoutInputHorizontal();
				gridHor.CalculateLayoutInputVertical();
				GUIAnimator.Move(m_goGridMenuAppartHor.GetComponent<RectTransform>(), 0f, -gridHor.preferredHeight, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			} else {
				GridLayoutGroup gridVer = m_goCadreGridMenuAppartVer.GetComponentInChildren<GridLayoutGroup>();
				gridVer.CalculateLayoutInputHorizontal();
				gridVer.CalculateLayoutInputVertical();
				GUIAnimator.Move(m_goCadreGridMenuAppartVer.GetComponent<RectTransform>(), 0f, -gridVer.preferredHeight - m_goGridMenuAppartVer.GetComponent<GridLayoutGroup>().cellSize.y - m_goPanelTitreUnAppartVer.GetComponent<RectTransform>().sizeDelta.y, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			}
			if (_bNeedHideLayers) {
				ResetAllPanelAppart();
			}
		}
	}

	/// <summary>
	/// Slides the zoom grid by a full 1 along the orientation's axis, only when the menu is
	/// currently closed. HideZoomButtons applies the opposite shift.
	/// </summary>
	public void ShowZoomButtons(float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		if (!m_stateMenuZooms.m_bOpened) {
			if (m_bHorizontalRes) {
				GUIAnimator.Shift(m_goGridZoomButtonHor.GetComponent<RectTransform>(), 1f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			} else {
				GUIAnimator.Shift(m_goGridZoomButtonVer.GetComponent<RectTransform>(), 0f, 1f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			}
			m_stateMenuZooms.m_bOpened = true;
		}
	}

	public void HideZoomButtons(bool _bHorizontal, float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		if (m_stateMenuZooms.m_bOpened) {
			if (_bHorizontal) {
				GUIAnimator.Shift(m_goGridZoomButtonHor.GetComponent<RectTransform>(), -1f, 0f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			} else {
				GUIAnimator.Shift(m_goGridZoomButtonVer.GetComponent<RectTransform>(), 0f, -1f, _fWaitDuration, _fAnimDuration, AnimationEasing.easeQuadOut, null, null);
			}
			m_stateMenuZooms.m_bOpened = false;
		}
	}

	/// <summary>
	/// Builds the app view for the apartment set in AppartmentBrowser. Its media list is
	/// m_dicMenusData[size].m_dicMediaData[name]. Pictures and videos get clones with their texture
	/// loading started. Text gets a text clone, and a balcony clone is always added last. Layout
	/// runs immediately only when nothing loads. Otherwise the last finishing load triggers it.
	/// </summary>
	public void ShowApptViewMenu(bool _bStartMinimized = false, float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		if (!m_stateMenuApptView.m_bOpened && !m_stateMenuApptView.m_bAnimating) {
			GameObject goImageModel, goTextModel, goPanelScroll, goMenu;
			if (m_bHorizontalRes) {
				goImageModel = m_goApptViewMenuImageAppartHor;
				goTextModel = m_goApptViewMenuTextAppartHor;
				goPanelScroll = m_goApptViewPanelScrollHor;
				goMenu = m_goApptViewMenuHor;
			} else {
				goImageModel = m_goApptViewMenuImageAppartVer;
				goTextModel = m_goApptViewMenuTextAppartVer;
				goPanelScroll = m_goApptViewPanelScrollVer;
				goMenu = m_goApptViewMenuVer;
			}

			m_iNbrImagesToLoad = 0;
			string sAppartName = AppartmentBrowser.ms_strAppartmentName;
			goImageModel.SetActive(true);
			goTextModel.SetActive(true);

			// The scrollbar is searched two levels up from the panel, and reset to 1 before new
			// content arrives.
			Scrollbar scrollbar = goPanelScroll.transform.parent.parent.GetComponentInChildren<Scrollbar>();
			if (scrollbar != null) {
				scrollbar.value = 1f;
			}
			goPanelScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(goPanelScroll.GetComponent<RectTransform>().sizeDelta.x, 20f);

			List<MediaData> lstMedias = m_dicMenusData[AppartmentBrowser.ms_strAppartmentSize].m_dicMediaData[sAppartName];
			int iPosition = 0;
			bool bNothingToLoad = true;
			int iMedia = 0;
			while (iMedia < lstMedias.Count) {
				MediaData media = lstMedias[iMedia];
				GameObject goMedia = null;
				switch (media.m_eContentType) {
				case ContentType.picture:
					bNothingToLoad = false;
					goMedia = Instantiate(goImageModel.GetComponent<RectTransform>()).gameObject;
					goMedia.GetComponent<ImageAppartScript>().SetIsVideo(false);
					goMedia.GetComponent<ImageAppartScript>().SetSrcImage(media.m_sPictureUrl);
					goMedia.GetComponent<ImageAppartScript>().SetIndice(iMedia);
					goMedia.GetComponent<ImageAppartScript>().SetView(media.m_bIsView);
					goMedia.GetComponent<ImageAppartScript>().SetOpaqueBackground(media.m_bOpaqueBackground);
					StartCoroutine(chargerImageAppart(media.m_sPictureUrl, goMedia, iPosition, goMenu, goPanelScroll, true, _bStartMinimized));
					break;
				case ContentType.video:
					bNothingToLoad = false;
					goMedia = Instantiate(goImageModel.GetComponent<RectTransform>()).gameObject;
					goMedia.GetComponent<ImageAppartScript>().SetIsVideo(true);
					goMedia.GetComponent<ImageAppartScript>().SetSrcImage(media.m_sPictureUrl);
					goMedia.GetComponent<ImageAppartScript>().SetSrcVideo(media.m_sVideoUrl);
					goMedia.GetComponent<ImageAppartScript>().SetIndice(iMedia);
					goMedia.GetComponent<ImageAppartScript>().SetOpaqueBackground(media.m_bOpaqueBackground);
					StartCoroutine(chargerImageAppart(media.m_sPictureUrl, goMedia, iPosition, goMenu, goPanelScroll, true, _bStartMinimized));
					break;
				case ContentType.text:
					goMedia = Instantiate(goTextModel.GetComponent<RectTransform>()).gameObject;
					goMedia.GetComponent<Text>().text = media.m_sText;
					break;
				}
				if (goMedia != null) {
					m_lstImagesAppart.Add(goMedia);
				}
				iMedia++;
			}

			// The balcony clone is added even when its URL is null. chargerImageAppart then loads
			// nothing and does not count it. Its index is count+1, so with three media it gets 4.
			GameObject goBalcon = Instantiate(goImageModel.GetComponent<RectTransform>()).gameObject;
			goBalcon.GetComponent<ImageAppartScript>().SetIsVideo(false);
			goBalcon.GetComponent<ImageAppartScript>().SetView(true);
			goBalcon.GetComponent<ImageAppartScript>().SetSrcImage(m_dicBalconEtBackground[sAppartName].m_sBalconPictureUrl);
			goBalcon.GetComponent<ImageAppartScript>().SetIndice(iMedia + 1);
			StartCoroutine(chargerImageAppart(m_dicBalconEtBackground[sAppartName].m_sBalconPictureUrl, goBalcon, iPosition, goMenu, goPanelScroll, true, _bStartMinimized));
			m_lstImagesAppart.Add(goBalcon);
			StartCoroutine(chargerImageBackground(m_dicBalconEtBackground[sAppartName].m_sBackgroundPictureUrl));

			goImageModel.SetActive(false);
			goTextModel.SetActive(false);
			m_goApptViewMoveAppartPanel.SetActive(true);
			m_stateMenuApptView.m_bOpened = true;

			// No load will finish in this case, so layout has to be started here or the menu would
			// never open.
			if (bNothingToLoad && m_dicBalconEtBackground[sAppartName].m_sBalconPictureUrl == null) {
				PlaceAllMedias(goPanelScroll, goMenu, true, m_bHorizontalRes, _bStartMinimized, 0f, 0.1f);
			}
		}
	}

	/// <summary>
	/// Clears the user-closed flag even when the menu is not open. Otherwise it animates the menu
	/// out and destroys every clone at once, so a following Show starts from an empty list. It then
	/// releases their textures.
	/// </summary>
	public void HideApptViewMenu(float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		m_bImageFullscreenClosedByUser = false;
		if (m_stateMenuApptView.m_bOpened && !m_stateMenuApptView.m_bAnimating) {
			if (m_lstImagesAppart.Count > 0) {
				AnimateMenuApptView(false, m_bHorizontalRes, !m_stateMenuApptView.m_bMinimized, _fWaitDuration, _fAnimDuration, false);
			}
			foreach (GameObject goImage in m_lstImagesAppart) {
				Object.DestroyImmediate(goImage);
			}
			m_lstImagesAppart.Clear();
			Resources.UnloadUnusedAssets();
			m_stateMenuApptView.m_bOpened = false;
			GUIAnimator.ClearTransBackground();
		}
	}

	/// <summary>
	/// An open POI menu is hidden first and the request is deferred; Update reopens it once closing
	/// ends. Otherwise the title is set and pictures, videos and text are cloned from the
	/// templates, with loads started. The model is locked while the menu is shown. If only text is
	/// present, layout runs at once.
	/// </summary>
	public void ShowPOIMenu(bool _bStartMinimized = false, float _fWaitDuration = 0f, float _fAnimDuration = 0.1f)
	{
		if (m_stateMenuPOI.m_bOpened) {
			HidePOIMenu();
			waitBeforeOpenPOI(_bStartMinimized, _fWaitDuration, _fAnimDuration);
		} else if (!m_stateMenuPOI.m_bOpened && !m_stateMenuPOI.m_bAnimating) {
			GameObject goTitle, goImageModel, goTextModel, goPanelScroll, goMenu;
			if (m_bHorizontalRes) {
				goTitle = m_goTitrePOIHor;
				goImageModel = m_goPOIMenuImageHor;
				goTextModel = m_goPOIMenuTextHor;
				goPanelScroll = m_goPOIPanelScrollHor;
				goMenu = m_goPOIMenuHor;
			} else {
				goTitle = m_goTitrePOIVer;
				goImageModel = m_goPOIMenuImageVer;
				goTextModel = m_goPOIMenuTextVer;
				goPanelScroll = m_goPOIPanelScrollVer;
				goMenu = m_goPOIMenuVer;
			}

			goTitle.GetComponent<Text>().text = m_dicMenusData[m_sPOISelectedID].m_sMenuName;
			m_iNbrImagesToLoad = 0;
			goImageModel.SetActive(true);
			goTextModel.SetActive(true);

			Scrollbar scrollbar = goPanelScroll.transform.parent.parent.GetComponentInChildren<Scrollbar>();
			if (scrollbar != null) {
				scrollbar.value = 1f;
			}

			List<MediaData> lstPoiMedias = m_dicMenusData[m_sPOISelectedID].m_dicMediaData["poi"];
			int iPosition = 0;
			bool bNothingToLoad = true;
			for (int iMedia = 0; iMedia < lstPoiMedias.Count; iMedia++) {
				MediaData media = lstPoiMedias[iMedia];
				GameObject goMedia = null;
				switch (media.m_eContentType) {
				case ContentType.picture:
					bNothingToLoad = false;
					goMedia = Instantiate(goImageModel.GetComponent<RectTransform>()).gameObject;
					goMedia.GetComponent<ImageAppartScript>().SetIsVideo(false);
					goMedia.GetComponent<ImageAppartScript>().SetSrcImage(media.m_sPictureUrl);
					goMedia.GetComponent<ImageAppartScript>().SetIndice(iMedia);
					goMedia.GetComponent<ImageAppartScript>().SetOpaqueBackground(media.m_bOpaqueBackground);
					StartCoroutine(chargerImageAppart(media.m_sPictureUrl, goMedia, iPosition, goMenu, goPanelScroll, false, _bStartMinimized));
					break;
				case ContentType.video:
					bNothingToLoad = false;
					goMedia = Instantiate(goImageModel.GetComponent<RectTransform>()).gameObject;
					goMedia.GetComponent<ImageAppartScript>().SetIsVideo(true);
					goMedia.GetComponent<ImageAppartScript>().SetSrcImage(media.m_sPictureUrl);
					goMedia.GetComponent<ImageAppartScript>().SetSrcVideo(media.m_sVideoUrl);
					goMedia.GetComponent<ImageAppartScript>().SetIndice(iMedia);
					StartCoroutine(chargerImageAppart(media.m_sPictureUrl, goMedia, iPosition, goMenu, goPanelScroll, false, _bStartMinimized));
					break;
				case ContentType.text:
					goMedia = Instantiate(goTextModel.GetComponent<RectTransform>()).gameObject;
					goMedia.GetComponent<Text>().text = media.m_sText;
					break;
				}
				if (goMedia != null) {
					m_lstImagesPOI.Add(goMedia);
				}
				iPosition++;
			}

			goImageModel.SetActive(false);
			goTextModel.SetActive(false);
			m_goApptViewMoveAppartPanel.SetActive(true);
			m_stateMenuPOI.m_bOpened = true;
			ForbidAppartModelMove();

			if (bNothingToLoad) {
				PlaceAllMedias(goPanelScroll, goMenu, false, m_bHorizontalRes, false, 0f, 0.1f);
			}
		}
	}

	/// <summary>
	/// Marks the menu closed so the close callback destroys its clones. With no clones there is
	/// nothing to animate, and only the flag changes.
	/// </summary>
	public void HidePOIMenu()
	{
		m_bImageFullscreenClosedByUser = false;
		if (m_stateMenuPOI.m_bOpened && !m_stateMenuPOI.m_bAnimating) {
			if (m_lstImagesPOI.Count > 0) {
				AnimateMenuPOI(false, m_bHorizontalRes, 0.2f, 0.5f);
			}
			m_stateMenuPOI.m_bOpened = false;
		}
	}

	/// <summary>
	/// Stores the opening parameters. Update calls ShowPOIMenu with them once the previous POI menu
	/// is closed and idle.
	/// </summary>
	public void waitBeforeOpenPOI(bool _bStartMinimized, float _fWaitDuration, float _fAnimDuration)
	{
		m_bWaitBeforeOpenPOI = true;
		m_bWBOPStartMinimized = _bStartMinimized;
		m_fWBOPWaitDuration = _fWaitDuration;
		m_fWBOPAnimDuration = _fAnimDuration;
	}

	/// <summary>
	/// Clicks are blocked for 0.9 s, which covers the 0.8 s slide. Returns true when the menu was
	/// maximized.
	/// </summary>
	public bool ToggleApptViewMenu()
	{
		DisableClick();
		StartCoroutine(EnableClick(0.9f));
		if (m_stateMenuApptView.m_bMinimized) {
			MaximizeApptViewMenu(m_bHorizontalRes);
			return true;
		}
		MinimizeApptViewMenu(m_bHorizontalRes);
		return false;
	}

	/// <summary>
	/// Shifts by -0.94 (or +0.9), taking a fully open menu (1.06) to its minimized edge (0.12).
	/// Thumbnails are hidden in the completion callback.
	/// </summary>
	public void MinimizeApptViewMenu(bool _bHorizontalRes)
	{
		if (m_stateMenuApptView.m_bOpened && !m_stateMenuApptView.m_bMinimized) {
			if (_bHorizontalRes) {
				GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), -0.94f, 0f, 0f, 0.8f, AnimationEasing.easeQuadOut, DesactivateAppartMenuMedias, null);
			} else {
				GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, 0.9f, 0f, 0.8f, AnimationEasing.easeQuadOut, DesactivateAppartMenuMedias, null);
			}
			SetAppartMenuMinimized(true);
		}
	}

	/// <summary>
	/// Shifts by +0.94 (or -0.9) back to the fully open position and reactivates scrolling and
	/// thumbnails straight away.
	/// </summary>
	public void MaximizeApptViewMenu(bool _bHorizontalRes)
	{
		if (m_stateMenuApptView.m_bOpened && m_stateMenuApptView.m_bMinimized) {
			if (_bHorizontalRes) {
				GUIAnimator.Shift(m_goApptViewMenuHor.GetComponent<RectTransform>(), 0.94f, 0f, 0f, 0.8f, AnimationEasing.easeQuadOut, null, null);
			} else {
				GUIAnimator.Shift(m_goApptViewMenuVer.GetComponent<RectTransform>(), 0f, -0.9f, 0f, 0.8f, AnimationEasing.easeQuadOut, null, null);
			}
			SetAppartMenuMinimized(false);
		}
	}

	public void ResetAllPanelAppart()
	{
		foreach (GameObject goPanel in m_lstPanelAppart) {
			goPanel.GetComponent<PanelAppartScript>().Reset();
		}
	}

	public void ShowStagesButtons()
	{
		// The stage buttons appear only when the apartment has more than one stage index. The
		// remove button is faded to 0.6 alpha over 0.3 s.
		if (AppartmentBrowser.ms_iMaxPartsIndex > 1) {
			m_goStageButtonContainerHor.SetActive(true);
			m_goStageButtonContainerVer.SetActive(true);
			GUIAnimator.FadeTo(m_goRemoveStageButton.GetComponentInChildren<MaskableGraphic>(), 0.6f, 0f, 0.3f, AnimationEasing.linear, null, null);
		}
	}

	public void ShowReturnToBuildingButton()
	{
		m_goBackToBuildingButtonContainerHor.SetActive(true);
		m_goBackToBuildingButtonContainerVer.SetActive(true);
	}

	public void setBackToMenuBtnVisible(bool _bIsVisible)
	{
		m_goBackToMenuButton.SetActive(_bIsVisible);
	}

	public void HideStagesButtons()
	{
		m_goStageButtonContainerHor.SetActive(false);
		m_goStageButtonContainerVer.SetActive(false);
	}

	public void HideReturnToBuildingButton()
	{
		m_goBackToBuildingButtonContainerHor.SetActive(false);
		m_goBackToBuildingButtonContainerVer.SetActive(false);
	}

	/// <summary>
	/// The add button is offered only when the current model has stored stages. The remove button
	/// always starts hidden. The stages are reset afterwards.
	/// </summary>
	public void ShowEditStageContainer()
	{
		m_goEditStagesContainer.SetActive(true);
		if (AppartmentManager.m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName].Count > 0) {
			m_goEditStagesAdd.SetActive(true);
			m_goEditStagesRemove.SetActive(false);
		} else {
			m_goEditStagesAdd.SetActive(false);
			m_goEditStagesRemove.SetActive(false);
		}
		AppartmentManager.ResetApptStages();
	}

	public void HideEditStageContainer()
	{
		m_goEditStagesContainer.SetActive(false);
	}

	public void HideBalconAndBackground()
	{
		m_goApptViewMenuImageAppartFullscreenBackgroundImage.SetActive(false);
	}

	public void ResetStagesButtons()
	{
		// Zero-duration fades restore both stage buttons to their default appearance in one step.
		GUIAnimator.FadeIn(m_goAddStageButton.GetComponentInChildren<MaskableGraphic>(), 0f, 0f, AnimationEasing.linear, null, null);
		GUIAnimator.FadeIn(m_goRemoveStageButton.GetComponentInChildren<MaskableGraphic>(), 0f, 0f, AnimationEasing.linear, null, null);
	}

	public void ChangingPartComplete()
	{
		m_goAddStageButton.GetComponent<StageButtons>().ChangingPartComplete();
		m_goRemoveStageButton.GetComponent<StageButtons>().ChangingPartComplete();
	}

	public bool AnyStageButtonAnimating()
	{
		return m_goAddStageButton.GetComponent<StageButtons>().IsAnimating() || m_goRemoveStageButton.GetComponent<StageButtons>().IsAnimating();
	}

	/// <summary>
	/// Records the index, clears the user-closed flag and blocks model zoom while fullscreen is
	/// shown. A video goes to the video player and only the dark background is shown. A picture is
	/// loaded first, and ShowImageAppartFullscreen runs when the load completes.
	/// </summary>
	public void ClickImageAppart(string _strUrl, bool _bIsVideo, int _iIndiceImage, bool _bIsView = false, bool _bOpaqueBackground = false)
	{
		m_iIndiceImageFullscreenOpened = _iIndiceImage;
		m_bImageFullscreenClosedByUser = false;
		m_bAppartModelCanZoom = false;
		m_bImageFullscreenIsView = _bIsView;
		m_bOpaqueBackgroundFullscreenImage = _bOpaqueBackground;
		if (_bIsVideo) {
			lireVideo.getSingleton().lancerLectureVideo(_strUrl, 60);
			m_goApptViewMenuImageAppartFullscreenBackground.SetActive(true);
		} else {
			StartCoroutine(chargerImageAppartFullscreen(_strUrl));
		}
	}

	public void ClickImageAppartFullscreen()
	{
		HideImageAppartFullscreen(true);
	}

	/// <summary>
	/// Resets scale and position, then fits the texture. A normal picture must fit the panel in
	/// both width and height. A "view" picture is given its own width as the limit, so only its
	/// height is fitted and it can scroll sideways. Both alphas start at 0 and the fade runs toward
	/// the cached values.
	/// </summary>
	public void ShowImageAppartFullscreen()
	{
		m_goApptViewMenuImageAppartFullscreenBackground.SetActive(true);
		m_goApptViewMenuImageAppartFullscreenScrollPanel.SetActive(true);

		RectTransform rtImage = m_goApptViewMenuImageAppartFullscreen.GetComponent<RectTransform>();
		RectTransform rtScrollPanel = m_goApptViewMenuImageAppartFullscreenScrollPanel.GetComponent<RectTransform>();
		Texture texImage = m_goApptViewMenuImageAppartFullscreen.GetComponent<RawImage>().texture;
		rtImage.localScale = Vector3.one;
		rtImage.localPosition = Vector3.zero;
		if (!m_bImageFullscreenIsView) {
			ResizeImage(texImage.width, texImage.height, (int)rtScrollPanel.rect.width, (int)rtScrollPanel.rect.height, rtImage, false, false);
		} else {
			ResizeImage(texImage.width, texImage.height, texImage.width, (int)rtScrollPanel.rect.height, rtImage, false, false);
		}

		m_colTemp = m_imgApptFullscreenScroll.color;
		m_colTemp.a = 0f;
		m_imgApptFullscreenScroll.color = m_colTemp;
		m_colTemp = m_rimgApptFullscreenImage.color;
		m_colTemp.a = 0f;
		m_rimgApptFullscreenImage.color = m_colTemp;

		m_bIsApptFullscreenFading = true;
		m_bApptFullscreenDir = true;
		m_fApptFullScreenTimer = 0f;
	}

	/// <summary>
	/// A user close forgets the index and fades out, and the panels are deactivated when the fade
	/// ends. A programmatic close deactivates them immediately. In both cases any video stops and
	/// model zoom is allowed again.
	/// </summary>
	public void HideImageAppartFullscreen(bool _bClosedByUser)
	{
		m_bImageFullscreenClosedByUser = _bClosedByUser;
		if (m_bImageFullscreenClosedByUser) {
			m_iIndiceImageFullscreenOpened = -1;
			m_bIsApptFullscreenFading = true;
			m_bApptFullscreenDir = false;
			m_fApptFullScreenTimer = 0f;
		}
		m_bAppartModelCanZoom = true;
		lireVideo.stopperLectureVideo();
		if (!m_bImageFullscreenClosedByUser) {
			m_goApptViewMenuImageAppartFullscreenBackground.SetActive(false);
			m_goApptViewMenuImageAppartFullscreenScrollPanel.SetActive(false);
		}
	}

	/// <summary>
	/// Keeps the aspect ratio. Example: 1600x900 into 800x600 gives a ratio of 0.5 and 800x450; the
	/// height already fits. Thumbnails get only the width limit in horizontal layout and only the
	/// height limit in vertical layout, matching the direction the menu scrolls.
	/// </summary>
	public void ResizeImage(int _iWidthOriginal, int _iHeightOriginal, int _iWidthMax, int _iHeightMax, RectTransform _rtObject, bool _bNeedRecenter, bool _bIsThumbnail = false)
	{
		float fRatio = 0f;
		_rtObject.sizeDelta = new Vector2(_iWidthOriginal, _iHeightOriginal);
		if (!_bIsThumbnail || m_bHorizontalRes) {
			if (_iWidthOriginal > _iWidthMax) {
				fRatio = (float)_iWidthMax / _iWidthOriginal;
				_rtObject.sizeDelta = new Vector2(_iWidthMax, _iHeightOriginal * fRatio);
			}
		}
		if (!_bIsThumbnail || !m_bHorizontalRes) {
			if (_rtObject.sizeDelta.y > _iHeightMax) {
				fRatio = _iHeightMax / _rtObject.sizeDelta.y;
				_rtObject.sizeDelta = new Vector2(_rtObject.sizeDelta.x * fRatio, _iHeightMax);
			}
		}
	}

	/// <summary>
	/// Each wheel notch scales by 10%. Zero delta counts as zoom in. A "view" picture cannot go
	/// below scale 1, its fitted height. Other pictures stop at m_fZoomFactorMin. Steps past a
	/// bound are rejected.
	/// </summary>
	public void OnScrollImageAppartFullscreen()
	{
		float fFactor = Input.mouseScrollDelta.y < 0f ? 0.9f : 1.1f;
		RectTransform rtImage = m_goApptViewMenuImageAppartFullscreen.GetComponent<RectTransform>();
		if (rtImage.localScale.x * fFactor > (m_bImageFullscreenIsView ? 1f : m_fZoomFactorMin)) {
			if (rtImage.localScale.x * fFactor < m_fZoomFactorMax) {
				rtImage.localScale = Vector3.Scale(rtImage.localScale, new Vector3(fFactor, fFactor, 0f));
			}
		}
	}

	public void AllowAppartModelMove()
	{
		m_bAppartModelCanMove = true;
	}

	public void ForbidAppartModelMove()
	{
		m_bAppartModelCanMove = false;
	}

	public bool CanAppartModelMove()
	{
		return m_bAppartModelCanMove;
	}

	/// <summary>
	/// Zoom is allowed only when it is not blocked and the pointer is outside the app-view menu. In
	/// horizontal layout the pointer must be right of the menu's position plus its width in pixels.
	/// In vertical layout the inequality reduces to the pointer being below the menu's position
	/// minus its height in pixels.
	/// </summary>
	public bool CanAppartModelZoom()
	{
		if (m_bHorizontalRes) {
			RectTransform rtMenuHor = m_goApptViewMenuHor.GetComponent<RectTransform>();
			return m_bAppartModelCanZoom && Input.mousePosition.x > rtMenuHor.sizeDelta.x * m_canCanvas.scaleFactor + rtMenuHor.position.x;
		}
		RectTransform rtMenuVer = m_goApptViewMenuVer.GetComponent<RectTransform>();
		return m_bAppartModelCanZoom && Input.mousePosition.y - Screen.height < rtMenuVer.position.y - Screen.height - rtMenuVer.sizeDelta.y * m_canCanvas.scaleFactor;
	}

	/// <summary>
	/// Records where the finger went down and arms swipe detection in Update until the pointer is
	/// released.
	/// </summary>
	public void PointerDownCloseMenuWithFinger()
	{
		m_vCoordMouseDownCloseMenu = Input.mousePosition;
		m_bReadyCloseMenuWithFinger = true;
	}

	public void PointerUpCloseMenuWithFinger()
	{
		m_bReadyCloseMenuWithFinger = false;
	}

	/// <summary>
	/// The scrollbar is shown only when its handle covers less than 98% of the track, meaning the
	/// content is noticeably larger than the view. Only the copy for the current orientation is
	/// updated.
	/// </summary>
	public void UpdateScrollbarAppartViewMenu()
	{
		if (m_stateMenuApptView.m_bOpened) {
			if (m_bHorizontalRes) {
				if (m_goApptViewMenuScrollbarHor.GetComponent<Scrollbar>().size < 0.98) {
					m_goApptViewMenuScrollbarHor.SetActive(true);
				} else {
					m_goApptViewMenuScrollbarHor.SetActive(false);
				}
			} else if (m_goApptViewMenuScrollbarVer.GetComponent<Scrollbar>().size < 0.98) {
				m_goApptViewMenuScrollbarVer.SetActive(true);
			} else {
				m_goApptViewMenuScrollbarVer.SetActive(false);
			}
		}
	}

	public void UpdateScrollbarPOIMenu()
	{
		if (m_stateMenuPOI.m_bOpened) {
			if (m_bHorizontalRes) {
				if (m_goPOIMenuScrollbarHor.GetComponent<Scrollbar>().size < 0.98) {
					m_goPOIMenuScrollbarHor.SetActive(true);
				} else {
					m_goPOIMenuScrollbarHor.SetActive(false);
				}
			} else if (m_goPOIMenuScrollbarVer.GetComponent<Scrollbar>().size < 0.98) {
				m_goPOIMenuScrollbarVer.SetActive(true);
			} else {
				m_goPOIMenuScrollbarVer.SetActive(false);
			}
		}
	}

	public void SetSelectedPOIID(string _sPOIID)
	{
		m_sPOISelectedID = _sPOIID;
	}

	/// <summary>
	/// Ignored while the camera moves. At the first zoom level it loads the given scene when a name
	/// is provided. At any deeper level it returns to the first zoom and clears the label and back
	/// icon instead.
	/// </summary>
	public void goToScene(string _strSceneName)
	{
		if (!CameraMovements.m_singleton.isMoving()) {
			if (CameraMovements.m_eCurZoom == ZOOM_VALUE.ZOOM1) {
				if (!string.IsNullOrEmpty(_strSceneName)) {
					SceneManager.LoadScene(_strSceneName);
				}
			} else {
				CameraMovements.m_singleton.setZoom(ZOOM_VALUE.ZOOM1, false);
				m_goNomBatiment.GetComponent<Text>().text = string.Empty;
				m_goBackToMenuButton_IconBack.SetActive(false);
			}
		}
	}

	public static void setMouseOverZoomBtn(bool _bIsOver)
	{
		m_bIsMouseOverZoomBtn = _bIsOver;
	}

	public static bool isMouseOverZoomBtn()
	{
		return m_bIsMouseOverZoomBtn;
	}

	/// <summary>
	/// SetParent keeps the world scale by changing localScale. Resetting it to 1 makes the element
	/// adopt the new parent's scale.
	/// </summary>
	public void SetParentUI(Transform _tChild, Transform _tParent)
	{
		_tChild.SetParent(_tParent);
		_tChild.GetComponent<RectTransform>().localScale = Vector3.one;
	}

	public bool IsBuildingViewMode()
	{
		return m_bBuildingViewMode;
	}

	/// <summary>
	/// Ignored while the camera moves or while a transition overlay is already active, so a double
	/// click cannot start two loads. The overlay fades in over 1 s and the callback then loads the
	/// other scene.
	/// </summary>
	public void ClickButtonDayNight()
	{
		if (!CameraMovements.m_singleton.isMoving() && !m_goDayToNightTransitionBackground.activeSelf && !m_goNightToDayTransitionBackground.activeSelf) {
			if (m_bDayScene) {
				m_goDayToNightTransitionBackground.SetActive(true);
				GUIAnimator.FadeIn(m_goDayToNightTransitionBackground.GetComponent<MaskableGraphic>(), 0f, 1f, AnimationEasing.linear, CallbackLoadDayNight, null);
			} else {
				m_goNightToDayTransitionBackground.SetActive(true);
				GUIAnimator.FadeIn(m_goNightToDayTransitionBackground.GetComponent<MaskableGraphic>(), 0f, 1f, AnimationEasing.linear, CallbackLoadDayNight, null);
			}
		}
	}

	/// <summary>
	/// The texture is replaced on every call. The menu slides in by 200 units only the first time.
	/// HideVegetationMenu moves it back by the same amount.
	/// </summary>
	public void ShowVegetationMenu(Texture _texImageMenu, float _fFadeDuration)
	{
		m_goVegetationMenu.GetComponent<RawImage>().texture = _texImageMenu;
		if (!m_stateMenuVegetation.m_bOpened) {
			GUIAnimator.Move(m_goVegetationMenu.GetComponent<RectTransform>(), -200f, 0f, 0f, _fFadeDuration, AnimationEasing.easeQuadIn, null, null);
			m_stateMenuVegetation.m_bOpened = true;
		}
	}

	public void HideVegetationMenu()
	{
		if (m_stateMenuVegetation.m_bOpened) {
			GUIAnimator.Move(m_goVegetationMenu.GetComponent<RectTransform>(), 200f, 0f, 0f, 0.3f, AnimationEasing.linear, null, null);
			m_stateMenuVegetation.m_bOpened = false;
		}
	}

	/// <summary>
	/// The overlay fades in over 0.5 s. The callback swaps cameras behind it and then fades it out.
	/// LaunchFadeFrom360ToBuilding uses the same pattern with QuitSphere360.
	/// </summary>
	public void LaunchFadeFromBuildingTo360()
	{
		GUIAnimator.FadeIn(m_go360TransitionBackground.GetComponent<MaskableGraphic>(), 0f, 0.5f, AnimationEasing.linear, GoToSphere360, null);
	}

	public void LaunchFadeFrom360ToBuilding()
	{
		GUIAnimator.FadeIn(m_go360TransitionBackground.GetComponent<MaskableGraphic>(), 0f, 0.5f, AnimationEasing.linear, QuitSphere360, null);
	}

	public void AddApptStage()
	{
		AppartmentManager.AddStage();
	}

	public void RemoveApptStage()
	{
		AppartmentManager.RemoveStage();
	}

	public void EnableAddApptStage()
	{
		m_goEditStagesAdd.SetActive(true);
	}

	public void DisableAddApptStage()
	{
		m_goEditStagesAdd.SetActive(false);
	}

	public void EnableRemoveApptStage()
	{
		m_goEditStagesRemove.SetActive(true);
	}

	public void DisableRemoveApptStage()
	{
		m_goEditStagesRemove.SetActive(false);
	}

	/// <summary>
	/// The mode flag is cleared first, which makes RefreshMenusToActivate a no-op and lets
	/// RefreshMenusToDesactivate hide the building grids at the end. A gallery opens its app view
	/// fully. Other apartments open minimized, with the stage controls shown. The model is locked
	/// and the back-to-menu button is hidden.
	/// </summary>
	public void BuildingToAppartTransition(object _objParam)
	{
		m_bBuildingViewMode = false;
		RefreshMenusToActivate();
		HideMenuAppart(false, m_bHorizontalRes, 0f, 0f);
		if (AppartmentBrowser.IsGallery()) {
			ShowApptViewMenu(false, 0f, 0f);
		} else {
			ShowApptViewMenu(true, 0f, 0f);
			ShowStagesButtons();
			ShowEditStageContainer();
		}
		ShowReturnToBuildingButton();
		m_goApptViewMoveAppartPanel.SetActive(true);
		m_bAppartModelCanMove = false;
		RefreshMenusToDesactivate();
		setBackToMenuBtnVisible(false);
		Compas.setVisible(false);
	}

	/// <summary>
	/// The reverse path: the flag is set first so the grids are reactivated before
	/// RefreshCanvasOrganisation lays out building menus. The app view, stage controls, fullscreen
	/// image and background are all closed before returning to the building camera.
	/// </summary>
	public void AppartToBuildingTransition(object _objParam)
	{
		m_bBuildingViewMode = true;
		RefreshMenusToActivate();
		HideApptViewMenu(0f, 0.1f);
		HideStagesButtons();
		HideReturnToBuildingButton();
		HideEditStageContainer();
		HideImageAppartFullscreen(false);
		HideBalconAndBackground();
		m_goApptViewMoveAppartPanel.SetActive(false);
		m_bAppartModelCanMove = true;
		AppartmentBrowser.setBuildingCamera();
		RefreshCanvasOrganisation();
		RefreshMenusToDesactivate();
		setBackToMenuBtnVisible(true);
		Compas.setVisible(true);
	}

	public bool IsClickEnabled()
	{
		return m_bClickEnabled;
	}

	public void EnableClick()
	{
		m_bClickEnabled = true;
	}

	public void DisableClick()
	{
		m_bClickEnabled = false;
	}

	/// <summary>
	/// Completion callback of the fade into 360. It shows the 360 return button, hides the app-view
	/// menu and back button, swaps cameras, then fades the overlay out after 0.1 s.
	/// </summary>
	public void GoToSphere360(object _objParam)
	{
		m_goBackFrom360ToBuilding.GetComponentInChildren<RawImage>().enabled = true;
		m_goApptViewBackToBuildingButton.SetActive(false);
		m_goApptViewMenuHor.SetActive(false);
		m_goSphere360Camera.GetComponent<Camera>().enabled = true;
		m_goAppartmentBrowserCamera.GetComponent<Camera>().enabled = false;
		GUIAnimator.FadeOut(m_go360TransitionBackground.GetComponent<MaskableGraphic>(), 0.1f, 0.5f, AnimationEasing.linear, null, null);
	}

	/// <summary>
	/// Undoes GoToSphere360 in the opposite order of visibility and switches back to the apartment
	/// camera before fading out.
	/// </summary>
	public void QuitSphere360(object _objParam)
	{
		m_goSphere360Manager.GetComponent<Sphere360>().Desactive360();
		m_goBackFrom360ToBuilding.GetComponentInChildren<RawImage>().enabled = false;
		m_goApptViewBackToBuildingButton.SetActive(true);
		m_goApptViewMenuHor.SetActive(true);
		m_goAppartmentBrowserCamera.GetComponent<Camera>().enabled = true;
		m_goSphere360Camera.GetComponent<Camera>().enabled = false;
		GUIAnimator.FadeOut(m_go360TransitionBackground.GetComponent<MaskableGraphic>(), 0.1f, 0.5f, AnimationEasing.linear, null, null);
	}

	/// <summary>
	/// Coroutine overload that re-enables clicks after a delay. ToggleApptViewMenu uses it to block
	/// clicks during its slide.
	/// </summary>
	public IEnumerator EnableClick(float _fDuration)
	{
		yield return new WaitForSeconds(_fDuration);
		m_bClickEnabled = true;
	}

	/// <summary>
	/// Loads the opposite time-of-day scene, picked by the m_bDayScene flag.
	/// </summary>
	public void CallbackLoadDayNight(object _objParam)
	{
		if (m_bDayScene) {
			SceneManager.LoadScene("DrataNor_Diva_night");
		} else {
			SceneManager.LoadScene("DrataNor_Diva");
		}
	}

	/// <summary>
	/// On Android, streaming assets sit inside the packaged application, so a jar URL into its
	/// assets folder is built. Elsewhere a file URL under the StreamingAssets folder is used.
	/// </summary>
	private static string BuildAssetPath(string _strRelativePath)
	{
		if (Application.platform == RuntimePlatform.Android) {
			return "jar:file://" + Application.dataPath + "!/assets/" + _strRelativePath;
		}
		return "file://" + Application.streamingAssetsPath + "/" + _strRelativePath;
	}

	/// <summary>
	/// Fetches the XML with the same platform-dependent path rule as BuildAssetPath. It then
	/// builds, in order: zoom buttons, layer panels and menu data, POI menu data, and the initial
	/// layer menu state. Every zoom node needs the name, id, picture and six colour attributes, or
	/// the attribute access throws.
	/// </summary>
	private IEnumerator chargerXML()
	{
		string filePath = "file://" + Application.streamingAssetsPath + "/xml/dataV2.xml";
		if (Application.platform == RuntimePlatform.Android) {
			filePath = "jar:file://" + Application.dataPath + "!/assets/xml/dataV2.xml";
		}
		WWW linkstream = new WWW(filePath);
		yield return linkstream;
		Debug.Log("LoadXml :" + filePath);

		m_xdocData = new XmlDocument();
		// With no resolver, external references such as DTDs are not fetched while parsing.
		m_xdocData.XmlResolver = null;
		m_xdocData.LoadXml(linkstream.text);

		m_nolZooms = m_xdocData.GetElementsByTagName("zoom");
		m_nolLayers = m_xdocData.GetElementsByTagName("layer");
		m_nolPois = m_xdocData.GetElementsByTagName("poi");

		// Zoom buttons
		float fButtonSlot = 0.5f * (m_nolZooms.Count - 1);
		int iZoomValue = 0;
		ZoomButtonColorData colorData = default(ZoomButtonColorData);
		foreach (XmlNode xnZoom in m_nolZooms) {
			if (iZoomValue > 0) {
				Button butZoom = Instantiate(m_goZoomButtonPrefab.GetComponent<Button>());
				butZoom.GetComponentInChildren<Text>().text = xnZoom.Attributes["name"].InnerText;
				RectTransform rtZoom = butZoom.GetComponent<RectTransform>();
				if (m_bHorizontalRes) {
					SetParentUI(rtZoom, m_goGridZoomButtonHor.transform);
				} else {
					SetParentUI(rtZoom, m_goGridZoomButtonVer.transform);
				}
				butZoom.GetComponentInChildren<ButtonScript>().m_sID = xnZoom.Attributes["id"].InnerText;

				// Node positions 1 to 6 map to ZOOM2 to ZOOM7. Further nodes keep the button's
				// existing value.
				switch (iZoomValue) {
				case 1:
					butZoom.GetComponent<ButtonScript>().m_eNumZoom = ZOOM_VALUE.ZOOM2;
					break;
				case 2:
					butZoom.GetComponent<ButtonScript>().m_eNumZoom = ZOOM_VALUE.ZOOM3;
					break;
				case 3:
					butZoom.GetComponent<ButtonScript>().m_eNumZoom = ZOOM_VALUE.ZOOM4;
					break;
				case 4:
					butZoom.GetComponent<ButtonScript>().m_eNumZoom = ZOOM_VALUE.ZOOM5;
					break;
				case 5:
					butZoom.GetComponent<ButtonScript>().m_eNumZoom = ZOOM_VALUE.ZOOM6;
					break;
				case 6:
					butZoom.GetComponent<ButtonScript>().m_eNumZoom = ZOOM_VALUE.ZOOM7;
					break;
				}

				rtZoom.localPosition = new Vector3(m_goZoomButtonPrefab.GetComponent<RectTransform>().localPosition.x, fButtonSlot * m_fButtonSpacing, 0f);

				// Colours come from hex strings with any '#' removed. Text alpha is forced to 0,
				// and all four circle colours take m_fButtonTransparency.
				colorData.m_cCircleInColor = GUIAnimator.HexToColor(xnZoom.Attributes["circleInColor"].InnerText.Replace("#", string.Empty));
				colorData.m_cCircleInSelectedColor = GUIAnimator.HexToColor(xnZoom.Attributes["circleInSelectedColor"].InnerText.Replace("#", string.Empty));
				colorData.m_cCircleOutColor = GUIAnimator.HexToColor(xnZoom.Attributes["circleOutColor"].InnerText.Replace("#", string.Empty));
				colorData.m_cCircleOutSelectedColor = GUIAnimator.HexToColor(xnZoom.Attributes["circleOutSelectedColor"].InnerText.Replace("#", string.Empty));
				colorData.m_cTextColor = GUIAnimator.HexToColor(xnZoom.Attributes["textColor"].InnerText.Replace("#", string.Empty));
				colorData.m_cTextColor.a = 0f;
				colorData.m_cTextOutlineColor = GUIAnimator.HexToColor(xnZoom.Attributes["textOutlineColor"].InnerText.Replace("#", string.Empty));
				colorData.m_cCircleInColor.a = m_fButtonTransparency;
				colorData.m_cCircleInSelectedColor.a = m_fButtonTransparency;
				colorData.m_cCircleOutColor.a = m_fButtonTransparency;
				colorData.m_cCircleOutSelectedColor.a = m_fButtonTransparency;
				m_dicButtonColors[xnZoom.Attributes["id"].InnerText] = colorData;

				StartCoroutine(chargerIconeBouton(xnZoom.Attributes["picture"].InnerText, butZoom));
				// A button starts selected when its node position equals the camera's initial zoom
				// index.
				SetZoomButtonColors(butZoom, xnZoom.Attributes["id"].InnerText, (int)CameraMovements.m_singleton.m_eInitZoom == iZoomValue);
				m_lstZoomButtons.Add(butZoom);
				fButtonSlot--;
			}
			iZoomValue++;
		}
		m_goZoomButtonPrefab.SetActive(false);

		// Layers
		m_goPanelUnAppartPrefab = GameObject.Find("PanelUnAppart");
		m_goPanelTitreUnAppartVer = GameObject.Find("PanelTitreUnAppartVer");
		m_goGridMenuAppartHor = GameObject.Find("GridMenuAppartHor");
		m_goGridMenuAppartVer = GameObject.Find("GridMenuAppartVer");
		m_goCadreGridMenuAppartVer = GameObject.Find("CadreGridMenuAppartVer");
		SetGridAppartVerCellSize(m_fApptMenuButtonSizePercentage);

		// Each layer yields a MenuContent keyed by its id and a panel clone labelled and coloured
		// from the XML. Its content children become media lists keyed by content id.
		foreach (XmlNode xnLayer in m_nolLayers) {
			MenuContent menuLayer = new MenuContent();
			menuLayer.m_sMenuName = xnLayer.SelectSingleNode("nom").InnerText;
			menuLayer.m_dicMediaData = new Dictionary<string, List<MediaData>>();

			GameObject goPanelAppart = Instantiate(m_goPanelUnAppartPrefab);
			goPanelAppart.GetComponentInChildren<Text>().text = xnLayer.SelectSingleNode("nom").InnerText;
			goPanelAppart.transform.Find("ColorRect").GetComponent<Image>().color = GUIAnimator.HexToColor(xnLayer.Attributes["color"].InnerText.Replace("#", string.Empty));
			goPanelAppart.GetComponent<PanelAppartScript>().m_sLayerId = xnLayer.Attributes["id"].InnerText;

			XmlNodeList nolContents = xnLayer.SelectNodes("content");
			if (nolContents != null && nolContents.Count > 0) {
				foreach (XmlNode xnContent in nolContents) {
					BalconEtBackground balconEtBackground = new BalconEtBackground();
					foreach (XmlNode xnMedia in xnContent) {
						MediaData media = new MediaData();
						bool bIsMedia = true;
						switch (xnMedia.Name) {
						case "picture":
							media.m_eContentType = ContentType.picture;
							media.m_sPictureUrl = xnMedia.InnerText;
							media.m_bIsView = xnMedia.Attributes["view"] != null;
							if (xnMedia.Attributes["autoOpen"] != null) {
								media.m_bAutoOpen = xnMedia.Attributes["autoOpen"].InnerText == "true";
							}
							break;
						case "video":
							media.m_eContentType = ContentType.video;
							media.m_sPictureUrl = xnMedia.SelectSingleNode("picture").InnerText;
							media.m_sVideoUrl = xnMedia.SelectSingleNode("video").InnerText;
							media.m_bIsView = false;
							if (xnMedia.Attributes["autoOpen"] != null) {
								media.m_bAutoOpen = xnMedia.Attributes["autoOpen"].InnerText == "true";
							}
							if (xnMedia.Attributes["opaqueBackground"] != null) {
								media.m_bOpaqueBackground = xnMedia.Attributes["opaqueBackground"].InnerText == "true";
							}
							break;
						case "text":
							media.m_eContentType = ContentType.text;
							media.m_sText = xnMedia.InnerText;
							media.m_bIsView = false;
							break;
						case "backgroundPicture":
							balconEtBackground.m_sBackgroundPictureUrl = xnMedia.InnerText;
							bIsMedia = false;
							break;
						case "balconPicture":
							balconEtBackground.m_sBalconPictureUrl = xnMedia.InnerText;
							bIsMedia = false;
							break;
						}

						// The key is created before the media check, so a content holding only
						// balcony or background entries still gets an empty list that
						// ShowApptViewMenu can read.
						string sContentId = xnContent.Attributes["id"].InnerText;
						if (!menuLayer.m_dicMediaData.ContainsKey(sContentId)) {
							menuLayer.m_dicMediaData[sContentId] = new List<MediaData>();
						}
						if (bIsMedia) {
							menuLayer.m_dicMediaData[sContentId].Add(media);
						}
					}
					// One balcony/background entry is stored per content id. A repeated id
					// overwrites the earlier one.
					m_dicBalconEtBackground[xnContent.Attributes["id"].InnerText] = balconEtBackground;
				}
			}

			m_dicMenusData[xnLayer.Attributes["id"].InnerText] = menuLayer;
			m_lstPanelAppart.Add(goPanelAppart);
		}
		TransferPanelAppart(m_bHorizontalRes);
		m_goPanelUnAppartPrefab.SetActive(false);

		// POIs
		m_goPOIMenuHor = GameObject.Find("POIMenuHor");
		m_goPOIMenuVer = GameObject.Find("POIMenuVer");
		// As with the app view, the POI menus are shifted instantly to their start positions.
		// AnimateMenuPOI's ±1.2 shifts move them in and back.
		GUIAnimator.Shift(m_goPOIMenuHor.GetComponent<RectTransform>(), -1.2f, 0f, 0f, 0f, AnimationEasing.linear, null, null);
		GUIAnimator.Shift(m_goPOIMenuVer.GetComponent<RectTransform>(), 0f, 1.2f, 0f, 0f, AnimationEasing.linear, null, null);
		m_goPOIMenuScrollbarHor = m_goPOIMenuHor.transform.Find("POIScrollContainer/ScrollbarPOI").gameObject;
		m_goPOIMenuScrollbarVer = m_goPOIMenuVer.transform.Find("POIScrollContainer/ScrollbarPOI").gameObject;
		m_goPOIPanelScrollHor = m_goPOIMenuHor.transform.Find("POIScrollContainer/POIPanelScroll").gameObject;
		m_goPOIPanelScrollVer = m_goPOIMenuVer.transform.Find("POIScrollContainer/POIPanelScroll").gameObject;
		m_goTitrePOIHor = m_goPOIMenuHor.transform.Find("TitrePOI").gameObject;
		m_goTitrePOIVer = m_goPOIMenuVer.transform.Find("TitrePOI").gameObject;
		m_goPOIMenuImageHor = m_goPOIMenuHor.transform.Find("POIScrollContainer/POIPanelScroll/ImagePOI").gameObject;
		m_goPOIMenuImageVer = m_goPOIMenuVer.transform.Find("POIScrollContainer/POIPanelScroll/ImagePOI").gameObject;
		m_goPOIMenuTextHor = m_goPOIMenuHor.transform.Find("POIScrollContainer/POIPanelScroll/TextPOI").gameObject;
		m_goPOIMenuTextVer = m_goPOIMenuVer.transform.Find("POIScrollContainer/POIPanelScroll/TextPOI").gameObject;
		m_goPOIMenuImageHor.SetActive(false);
		m_goPOIMenuImageVer.SetActive(false);
		m_goPOIMenuTextHor.SetActive(false);
		m_goPOIMenuTextVer.SetActive(false);

		// POI ids share m_dicMenusData with layer ids, so a POI with the same id as a layer
		// replaces it. A POI with no media children never gets a "poi" list.
		foreach (XmlNode xnPoi in m_nolPois) {
			MenuContent menuPoi = new MenuContent();
			menuPoi.m_sMenuName = xnPoi.SelectSingleNode("nom").InnerText;
			menuPoi.m_dicMediaData = new Dictionary<string, List<MediaData>>();
			string sPoiId = xnPoi.Attributes["id"].InnerText;
			m_dicMenusData[sPoiId] = menuPoi;

			XmlNode xnContent = xnPoi.SelectSingleNode("content");
			if (xnContent != null) {
				foreach (XmlNode xnMedia in xnContent) {
					MediaData media = new MediaData();
					switch (xnMedia.Name) {
					case "picture":
						media.m_eContentType = ContentType.picture;
						media.m_sPictureUrl = xnMedia.InnerText;
						if (xnMedia.Attributes["autoOpen"] != null) {
							media.m_bAutoOpen = xnMedia.Attributes["autoOpen"].InnerText == "true";
						}
						if (xnMedia.Attributes["opaqueBackground"] != null) {
							media.m_bOpaqueBackground = xnMedia.Attributes["opaqueBackground"].InnerText == "true";
						}
						break;
					case "video":
						media.m_eContentType = ContentType.video;
						media.m_sPictureUrl = xnMedia.SelectSingleNode("picture").InnerText;
						media.m_sVideoUrl = xnMedia.SelectSingleNode("video").InnerText;
						if (xnMedia.Attributes["autoOpen"] != null) {
							media.m_bAutoOpen = xnMedia.Attributes["autoOpen"].InnerText == "true";
						}
						if (xnMedia.Attributes["opaqueBackground"] != null) {
							media.m_bOpaqueBackground = xnMedia.Attributes["opaqueBackground"].InnerText == "true";
						}
						break;
					case "text":
						media.m_eContentType = ContentType.text;
						media.m_sText = xnMedia.InnerText;
						break;
					}
					if (!m_dicMenusData[sPoiId].m_dicMediaData.ContainsKey("poi")) {
						m_dicMenusData[sPoiId].m_dicMediaData["poi"] = new List<MediaData>();
					}
					m_dicMenusData[sPoiId].m_dicMediaData["poi"].Add(media);
				}
			}
		}

		// Layout inputs are computed so the preferred heights are valid before the layer menu is
		// moved open for the initial zoom.
		GridLayoutGroup gridHor = m_goGridMenuAppartHor.GetComponent<GridLayoutGroup>();
		GridLayoutGroup gridVer = m_goCadreGridMenuAppartVer.GetComponentInChildren<GridLayoutGroup>();
		gridHor.CalculateLayoutInputHorizontal();
		gridHor.CalculateLayoutInputVertical();
		gridVer.CalculateLayoutInputHorizontal();
		gridVer.CalculateLayoutInputVertical();
		if (CameraMovements.m_singleton.m_aZooms[(int)CameraMovements.m_singleton.m_eInitZoom].m_bDisplayLayers) {
			if (m_bHorizontalRes) {
				GUIAnimator.Move(m_goGridMenuAppartHor.GetComponent<RectTransform>(), 0f, gridHor.preferredHeight, 0f, 0.1f, AnimationEasing.easeQuadOut, null, null);
			} else {
				GUIAnimator.Move(m_goCadreGridMenuAppartVer.GetComponent<RectTransform>(), 0f, gridVer.preferredHeight + m_goGridMenuAppartVer.GetComponent<GridLayoutGroup>().cellSize.y + m_goPanelTitreUnAppartVer.GetComponent<RectTransform>().sizeDelta.y, 0f, 0.1f, AnimationEasing.easeQuadOut, null, null);
			}
			m_stateMenuApparts.m_bOpened = true;
		}

		// Sibling order sets UI draw order. The fullscreen panels are moved late so they draw over
		// most siblings. The move panel goes first so it draws behind them.
		m_goApptViewMenuImageAppartFullscreenBackground.transform.SetSiblingIndex(20);
		m_goApptViewMenuImageAppartFullscreenScrollPanel.transform.SetSiblingIndex(20);
		m_goApptViewMoveAppartPanel.transform.SetSiblingIndex(0);
	}

	private IEnumerator chargerIconeBouton(string url, Button _butZoom)
	{
		WWW linkstream = new WWW(BuildAssetPath(url));
		yield return linkstream;
		_butZoom.GetComponentInChildren<RawImage>().texture = linkstream.texture;
	}

	/// <summary>
	/// Loads one thumbnail texture and counts it. The coroutine whose load brings the count to the
	/// expected total lays out the menu. Example: a POI with two pictures and a video expects 3. In
	/// apartment mode the expected total adds 1 when a balcony URL exists. A null URL waits one
	/// frame and is never counted.
	/// </summary>
	private IEnumerator chargerImageAppart(string url, GameObject _goImageAppart, int _iPosition, GameObject _goMenu, GameObject _goPanelScroll, bool _bAppartMode, bool _bStartMinimized = false)
	{
		if (url != null) {
			WWW linkstream = new WWW(BuildAssetPath(url));
			yield return linkstream;
			_goImageAppart.GetComponent<RawImage>().texture = linkstream.texture;
			m_iNbrImagesToLoad++;
			linkstream.Dispose();

			if (_bAppartMode) {
				string sAppartName = AppartmentBrowser.ms_strAppartmentName;
				if (m_iNbrImagesToLoad >= LoadableMediaAmount(AppartmentBrowser.ms_strAppartmentSize, sAppartName) + (m_dicBalconEtBackground[sAppartName].m_sBalconPictureUrl != null ? 1 : 0)) {
					PlaceAllMedias(_goPanelScroll, _goMenu, true, m_bHorizontalRes, _bStartMinimized, 0.1f, 0.35f);
				}
			} else if (m_iNbrImagesToLoad >= LoadableMediaAmount(m_sPOISelectedID, "poi")) {
				PlaceAllMedias(_goPanelScroll, _goMenu, false, m_bHorizontalRes, _bStartMinimized, 0.1f, 0.35f);
			}
		} else {
			yield return null;
		}
	}

	/// <summary>
	/// Loads the background image shown behind the apartment view. A null URL leaves the previous
	/// texture in place.
	/// </summary>
	private IEnumerator chargerImageBackground(string url)
	{
		if (url != null) {
			WWW linkstream = new WWW(BuildAssetPath(url));
			yield return linkstream;
			m_rimgApptFullscreenBGImage.texture = linkstream.texture;
			linkstream.Dispose();
		}
	}

	/// <summary>
	/// The fullscreen view is shown only after the texture arrives, because
	/// ShowImageAppartFullscreen sizes the image from that texture.
	/// </summary>
	private IEnumerator chargerImageAppartFullscreen(string url)
	{
		WWW linkstream = new WWW(BuildAssetPath(url));
		yield return linkstream;
		m_goApptViewMenuImageAppartFullscreen.GetComponent<RawImage>().texture = linkstream.texture;
		linkstream.Dispose();
		ShowImageAppartFullscreen();
	}
}
