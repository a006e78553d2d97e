// The host's menu scenes (0 "Menu", 2/3 "Gallery", "Maps"): the objects, tags, components and
// public values that these Unity scenes hold, nothing more (see DESIGN.md "The example").
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
	// What the three scenes share: the main camera, the EventSystem, a canvas, UI pieces.
	internal static class MenuKit
	{
		// The main camera (tag "MainCamera") with the layers a Unity camera carries.
		public static Camera MainCamera(Vector3 _vPos, Vector3 _vEuler)
		{
			GameObject go = SceneKit.Obj("MainCamera", null, _vPos, "MainCamera");
			go.transform.localRotation = Quaternion.Euler(_vEuler.x, _vEuler.y, _vEuler.z);
			Camera cam = go.AddComponent<Camera>();
			go.AddComponent<GUILayer>();
			go.AddComponent<FlareLayer>();
			go.AddComponent<AudioListener>();
			return cam;
		}

		public static void EventSystemObj()
		{
			SceneKit.Obj("EventSystem").AddComponent<EventSystem>();
		}

		// A screen-space canvas the size of the screen.
		public static GameObject Canvas()
		{
			GameObject go = SceneKit.Ui("Canvas", null, new Vector2(Screen.width, Screen.height));
			go.AddComponent<Canvas>();
			return go;
		}

		// A UI picture with an optional label child ("Text").
		public static GameObject Picture(string _strName, GameObject _goParent, Vector2 _vSize, Vector2 _vPos, Color _col, string _strLabel = null)
		{
			GameObject go = SceneKit.Ui(_strName, _goParent, _vSize, _vPos);
			go.AddComponent<Image>().color = _col;
			if (_strLabel != null)
				SceneKit.Ui("Text", go, _vSize).AddComponent<Text>().text = _strLabel;
			return go;
		}

		// A UI button (Image + Button) with its label.
		public static Button UiButton(string _strName, GameObject _goParent, Vector2 _vPos, string _strLabel)
		{
			return Picture(_strName, _goParent, new Vector2(200f, 50f), _vPos, Color.white, _strLabel).AddComponent<Button>();
		}

		// A material of a colour (the scene's material asset).
		public static Material Mat(string _strShader, Color _col)
		{
			Material mat = new Material(Shader.Find(_strShader));
			mat.color = _col;
			return mat;
		}

		// A flat 3D object (plane mesh of _vSize in X and Z) with its renderer's material and a collider.
		public static GameObject Plane(string _strName, GameObject _goParent, Vector3 _vPos, Vector2 _vSize, Color _col, string _strTag = null, bool _bTransparent = false)
		{
			GameObject go = SceneKit.Box(_strName, _goParent, _vPos, Vector3.one, _strTag);
			Mesh mesh = new Mesh();
			mesh.name = "Plane";
			mesh.bounds = new Bounds(Vector3.zero, new Vector3(_vSize.x, 0f, _vSize.y));
			go.GetComponent<MeshFilter>().sharedMesh = mesh;
			go.GetComponent<Renderer>().sharedMaterial = Mat(_bTransparent ? "Legacy Shaders/Transparent/Diffuse" : "Standard", _col);
			return go;
		}
	}

	// Scene 0 "Menu".
	public static class MenuScene
	{
		public static void Build()
		{
			MenuKit.MainCamera(new Vector3(0f, 1f, -10f), Vector3.zero);
			MenuKit.EventSystemObj();
			GameObject goCanvas = MenuKit.Canvas();

			// MenuAnimatedBackground: scrolls a picture twice the screen's width to the right, wrapping.
			GameObject goBackground = MenuKit.Picture("Background", goCanvas, new Vector2(2048f, 768f), new Vector2(512f, 0f), new Color(0.2f, 0.3f, 0.5f, 1f));
			MenuAnimatedBackground mab = goCanvas.AddComponent<MenuAnimatedBackground>();
			mab.m_goBackgroundPlane = goBackground;
			mab.m_fAnimationSpeed = 0.5f;

			MenuKit.Picture("Title", goCanvas, new Vector2(600f, 80f), new Vector2(0f, 300f), new Color(1f, 1f, 1f, 0f), "DrataNor Diva");

			// MenuButton 0 to 4: the building, galleries 0 / 1 / 0 (scenes 2, 3, 3), quit.
			// Each Button's OnClick calls MenuButton.OnClickButton with the button itself.
			string[] astrNames = { "ButtonBuilding", "ButtonGallery1", "ButtonGallery2", "ButtonGallery3", "ButtonQuit" };
			string[] astrLabels = { "3D visit", "Brochure", "Plans", "Documents", "Quit" };
			MenuButton[] amb = new MenuButton[astrNames.Length];
			for (int i = 0; i < astrNames.Length; i++)
			{
				Button btn = MenuKit.UiButton(astrNames[i], goCanvas, new Vector2(0f, 160f - i * 70f), astrLabels[i]);
				MenuButton mb = amb[i] = btn.gameObject.AddComponent<MenuButton>();
				mb.m_iNumButton = i;
				GameObject goBtn = btn.gameObject;
				btn.onClick.AddListener(() => mb.OnClickButton(goBtn));
			}

			// The loading object (over the buttons) shown by every MenuButton; MenuButton.Start hides it.
			GameObject goLoading = MenuKit.Picture("Loading", goCanvas, new Vector2(1024f, 768f), Vector2.zero, new Color(0f, 0f, 0f, 0.8f), "Loading...");
			foreach (MenuButton mb in amb)
				mb.m_goLoading = goLoading;

			// ApplicationQuit: Escape quits.
			SceneKit.Obj("ApplicationQuit").AddComponent<ApplicationQuit>();
		}
	}

	// Scenes 2 and 3 "Gallery": documentReader shows the gallery that MenuButton chose
	// (documentReader.setGaleryToDisplay), pages from Resources/<gallery>/page_<n>.
	public static class GalleryScene
	{
		public static void Build()
		{
			MenuKit.MainCamera(new Vector3(0f, 1f, -10f), Vector3.zero);
			MenuKit.EventSystemObj();

			// documentReader (its GUITexture is added by the script); the skin is left to the default.
			GameObject goReader = SceneKit.Obj("DocumentReader");
			documentReader dr = goReader.AddComponent<documentReader>();
			dr.m_astrGaleries = new string[] { "Gallery0", "Gallery1" };
			dr.m_fChangeTime = 2f;
			dr.m_fMaxZoomRatio = 2f;
			dr.m_texBtnNavLeft = Tex("btnNavLeft");
			dr.m_texBtnNavRight = Tex("btnNavRight");
			dr.m_texBtnBack = Tex("btnBack");

			// returnMenuButton: its IMGUI button (top right) loads scene 0.
			SceneKit.Obj("ReturnMenu").AddComponent<returnMenuButton>().m_iSceneToGoBack = 0;
		}

		// A picture asset of the scene (blank, 64x64).
		private static Texture2D Tex(string _strName)
		{
			Texture2D tex = new Texture2D(64, 64);
			tex.name = _strName;
			return tex;
		}
	}

	// Scene "Maps": a camera looking straight down at maps lying on the ground (XZ plane).
	public static class MapsScene
	{
		public static void Build()
		{
			// 10 units above the ground, as PlaneSlider measures the view 10 units from the camera.
			MenuKit.MainCamera(new Vector3(0f, 10f, 0f), new Vector3(90f, 0f, 0f));
			MenuKit.EventSystemObj();

			// MapManager: white fade, the camera dives while fading in; past the first map: the menu,
			// past the last: the building.
			MapManager mm = SceneKit.Obj("MapManager").AddComponent<MapManager>();
			mm.m_fFadeTime = 0.5f;
			mm.m_colFader = Color.white;
			mm.m_fZoomSpeed = 2f;
			mm.m_strPrevScene = "Menu";
			mm.m_strNextScene = "DrataNor_Diva";

			// UI: previous (shown past the first map) and menu (on the first map) both step back
			// (MapManager.prevMap: before the first map it loads m_strPrevScene); the last-map button.
			GameObject goCanvas = MenuKit.Canvas();
			Button btnPrev = MenuKit.UiButton("BtnPrevious", goCanvas, new Vector2(-400f, 330f), "Previous");
			btnPrev.onClick.AddListener(() => mm.prevMap(false));
			Button btnMenu = MenuKit.UiButton("BtnMenu", goCanvas, new Vector2(-400f, 330f), "Menu");
			btnMenu.onClick.AddListener(() => mm.prevMap(false));
			Button btnLast = MenuKit.UiButton("BtnLastMap", goCanvas, new Vector2(400f, 330f), "Last map");
			GameObject goBtnLast = btnLast.gameObject;
			btnLast.onClick.AddListener(() => MapManager.gotoLastMap(goBtnLast));
			mm.m_goBtnPrevious = btnPrev.gameObject;
			mm.m_goBtnMenu = btnMenu.gameObject;

			// NextMapOnClick: a 3D arrow at the screen's right, above the maps (always on).
			MenuKit.Plane("NextMapArrow", null, new Vector3(6.5f, 2f, 0f), new Vector2(1f, 1f), new Color(1f, 0f, 0f, 1f)).AddComponent<NextMapOnClick>();

			// The maps (tag "AKIMap", sorted by name), 20 x 14 units, each panned by its PlaneSlider
			// (the screen shows about 15.4 x 11.5 units of the ground).
			Color[] acol = { new Color(0.9f, 0.9f, 0.8f, 1f), new Color(0.8f, 0.9f, 0.8f, 1f), new Color(0.8f, 0.8f, 0.9f, 1f) };
			GameObject[] agoMaps = new GameObject[3];
			for (int i = 0; i < 3; i++)
			{
				agoMaps[i] = MenuKit.Plane("Map0" + (i + 1), null, Vector3.zero, new Vector2(20f, 14f), acol[i], "AKIMap");
				PlaneSlider ps = agoMaps[i].AddComponent<PlaneSlider>();
				ps.m_v3StartPosition = Vector3.zero;
				ps.m_fMoveSpeed = 30f;
				ps.m_fDamping = 0.1f;
				ps.m_fSlowBorderWidth = 5f;
			}

			// Map01: a POI dot (MapPoiDot) and its POI, a panel holding a close button (MapPoiClose
			// hides its grandparent, the POI).
			GameObject goPoi = SceneKit.Obj("POI01", agoMaps[0], new Vector3(0f, 0.5f, 0f));
			GameObject goPanel = MenuKit.Plane("POIPanel", goPoi, Vector3.zero, new Vector2(6f, 4f), Color.white);
			MenuKit.Plane("POIClose", goPanel, new Vector3(2.5f, 0.1f, 1.5f), new Vector2(0.6f, 0.6f), Color.black).AddComponent<MapPoiClose>();
			GameObject goDot = MenuKit.Plane("POIDot01", agoMaps[0], new Vector3(-4f, 0.1f, -2f), new Vector2(0.8f, 0.8f), new Color(0f, 0f, 1f, 1f));
			goDot.AddComponent<MapPoiDot>().m_goPOIToDisplay = goPoi;

			// Map02: a clickable zone (ClickablePlane, through MapManager's raycast) fading its target
			// in; a click on the shown target (ClickableTarget, added by ClickablePlane) fades it out.
			GameObject goZone = MenuKit.Plane("Zone01", agoMaps[1], new Vector3(2f, 0.1f, 1f), new Vector2(4f, 3f), new Color(0.6f, 0.6f, 0.6f, 1f));
			GameObject goTarget = MenuKit.Plane("Zone01Target", agoMaps[1], new Vector3(2f, 0.3f, 1f), new Vector2(4f, 3f), new Color(1f, 0.5f, 0f, 1f), null, true);
			ClickablePlane cp = goZone.AddComponent<ClickablePlane>();
			cp.m_goTarget = goTarget;
			cp.m_fFadeSpeedSec = 0.5f;
			cp.m_bPoiMode = false;
		}
	}
}
