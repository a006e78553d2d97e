// The building scene (1 "DrataNor_Diva" by day, "DrataNor_Diva_night" by night), as its Unity scene file would hold it:
// the objects that the scripts of src/ look up by name or tag, their components, the values of their public fields
// and the persistent OnClick listeners. Objects are made in the order their Start must run (the loop starts them in
// creation order): managers before the scripts that call them, GUIAnimator before GUIManager before the canvas.
// Units: metres; a 4-floor building (20 x 12 x 14) stands at the origin. UI: a 1024 x 768 screen-space canvas.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

namespace Example
{
	public static class BuildingScene
	{
		private const float W = 1024f, H = 768f;    // canvas size (the host's screen)

		public static void Build(bool _bDay)
		{
			new GameObject("EventSystem").AddComponent<EventSystem>();

			AmbientManager am = SceneKit.Obj("AmbientManager").AddComponent<AmbientManager>();
			am.m_colBuildingAmbient = _bDay ? C(0.78f, 0.80f, 0.85f) : C(0.12f, 0.13f, 0.25f);
			am.m_colApptAmbient = _bDay ? C(1f, 1f, 1f) : C(0.55f, 0.55f, 0.60f);
			Mesh("Ground", null, new Vector3(0f, -0.05f, 0f), new Vector3(300f, 0.1f, 300f), C(0.35f, 0.55f, 0.30f));

			BuildBuilding();
			BuildAppartments();
			BuildLayers();
			BuildSurroundings();
			BuildPOIs();
			GameObject goZones = BuildVegetation();
			GameObject goTrafic = BuildTrafic();
			BuildBirds();
			BuildSphere360();
			Camera camBuilding = BuildCameras(goTrafic);
			BuildDecorations(camBuilding, _bDay);

			// GUIAnimator, then GUIManager (its Start shifts menus through GUIAnimator), then the canvas
			GameObject goGui = SceneKit.Obj("GUIManager");
			goGui.AddComponent<GUIAnimator>();
			GUIManager gum = goGui.AddComponent<GUIManager>();
			gum.m_bDayScene = _bDay;
			gum.m_canCanvas = BuildCanvas(gum, goZones);
		}

		// ---- helpers -------------------------------------------------------------------------------------------

		private static Color C(float r, float g, float b, float a = 1f)
		{
			return new Color(r, g, b, a);
		}

		private static Material Mat(Color _col)
		{
			Material mat = new Material(Shader.Find("Standard"));
			mat.color = _col;
			return mat;
		}

		// A visible, not clickable mesh (MeshFilter + MeshRenderer with its material).
		private static GameObject Mesh(string _strName, GameObject _goParent, Vector3 _vPos, Vector3 _vScale, Color _col, string _strTag = null)
		{
			GameObject go = SceneKit.Obj(_strName, _goParent, _vPos, _strTag);
			go.transform.localScale = _vScale;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>().material = Mat(_col);
			return go;
		}

		// A visible, clickable box (with a BoxCollider).
		private static GameObject Box(string _strName, GameObject _goParent, Vector3 _vPos, Vector3 _vScale, Color _col, string _strTag = null)
		{
			GameObject go = SceneKit.Box(_strName, _goParent, _vPos, _vScale, _strTag);
			go.GetComponent<Renderer>().material = Mat(_col);
			return go;
		}

		private static GameObject Ui(string _strName, GameObject _goParent, float _fW, float _fH, float _fX = 0f, float _fY = 0f)
		{
			return SceneKit.Ui(_strName, _goParent, new Vector2(_fW, _fH), new Vector2(_fX, _fY));
		}

		private static GameObject Pivot(GameObject _go, float _fX, float _fY)
		{
			((RectTransform)_go.transform).pivot = new Vector2(_fX, _fY);
			return _go;
		}

		private static GameObject Img(string _strName, GameObject _goParent, float _fW, float _fH, float _fX, float _fY, Color _col)
		{
			GameObject go = Ui(_strName, _goParent, _fW, _fH, _fX, _fY);
			go.AddComponent<Image>().color = _col;
			return go;
		}

		private static GameObject Raw(string _strName, GameObject _goParent, float _fW, float _fH, float _fX = 0f, float _fY = 0f)
		{
			GameObject go = Ui(_strName, _goParent, _fW, _fH, _fX, _fY);
			go.AddComponent<RawImage>();
			return go;
		}

		private static Text Txt(string _strName, GameObject _goParent, float _fW, float _fH, float _fX, float _fY, string _strText)
		{
			Text txt = Ui(_strName, _goParent, _fW, _fH, _fX, _fY).AddComponent<Text>();
			txt.text = _strText;
			return txt;
		}

		// A button (Image + Button) whose OnClick calls _action, as the scene's persistent listener.
		private static GameObject Btn(string _strName, GameObject _goParent, float _fW, float _fH, float _fX, float _fY, System.Action _action)
		{
			GameObject go = Img(_strName, _goParent, _fW, _fH, _fX, _fY, C(1f, 1f, 1f, 0.9f));
			Button but = go.AddComponent<Button>();
			if (_action != null)
				but.onClick.AddListener(() => _action());
			return go;
		}

		// ---- BuildingManager / BuildingBrowser: the building's parts (tag "Building", sorted by name) ---------------

		private static void BuildBuilding()
		{
			// Part k is floor k: going to part k - 1 lifts floor k off (up to BuildingManager's stored height, hidden).
			GameObject goBuilding = SceneKit.Obj("Building");
			for (int k = 0; k < 4; k++)
			{
				GameObject goPart = SceneKit.Obj("Building_" + k, goBuilding, Vector3.zero, "Building");
				Mesh("Building_" + k + "_Floor", goPart, new Vector3(0f, 1.5f + 3f * k, 0f), new Vector3(20f, 3f, 14f), C(0.90f, 0.88f, 0.82f));
			}

			// BlinkingNeons: a sign on the roof edge cycling through its colours
			GameObject goNeon = Mesh("NeonSign", goBuilding, new Vector3(0f, 12.6f, -7.1f), new Vector3(6f, 1f, 0.2f), C(1f, 0.2f, 0.6f));
			BlinkingNeons bn = goNeon.AddComponent<BlinkingNeons>();
			bn.m_goNeons = goNeon;
			bn.m_caColors = new Color[] { C(1f, 0.2f, 0.6f), C(0.2f, 0.6f, 1f), C(0.3f, 1f, 0.4f) };
			bn.m_fMaintainDuration = 1.5f;
			bn.m_fTransitionDuration = 0.5f;

			SceneKit.Obj("BuildingManager").AddComponent<BuildingManager>();
		}

		// ---- AppartmentManager: apartment models "Appt_<type>_<content>_<model>_<part>" (tag "Appartment") ----------

		private static void BuildAppartments()
		{
			// Model "A" (a duplex, 2 parts), each part with 2 stage children; content 2's layer names model "G", which
			// has no model here: that apartment opens in gallery mode.
			GameObject goAppts = SceneKit.Obj("Appartments");
			for (int p = 0; p < 2; p++)
			{
				string strPart = "Appt_1_1_A_" + p;
				GameObject goPart = SceneKit.Obj(strPart, goAppts, Vector3.zero, "Appartment");
				for (int s = 0; s < 2; s++)
				{
					GameObject goStage = SceneKit.Obj(strPart + "_Stage" + s, goPart);
					float fY = 3f * p + 1.5f * s;
					Mesh(goStage.name + "_Floor", goStage, new Vector3(0f, fY + 0.1f, 0f), new Vector3(10f, 0.2f, 7f), C(0.75f, 0.6f, 0.45f));
					Mesh(goStage.name + "_Walls", goStage, new Vector3(0f, fY + 0.8f, 3.4f), new Vector3(10f, 1.4f, 0.2f), C(0.95f, 0.95f, 0.92f));
				}
			}
			// The 360° view's marker, in the ground floor (shown with the model only)
			Box("POI360", GameObject.Find("Appt_1_1_A_0_Stage0"), new Vector3(3f, 1.2f, 1.5f), new Vector3(0.6f, 0.6f, 0.6f), C(1f, 0.9f, 0.2f), "POI360");

			SceneKit.Obj("AppartmentManager").AddComponent<AppartmentManager>();
		}

		// ---- LayerManager: "Layer_<type>_<zoom id>_<content id>_<model>" (tag "ApptLayer"), ids of dataV2.xml ----------

		private static void BuildLayers()
		{
			GameObject goLayers = SceneKit.Obj("Layers");
			Box("Layer_1_3_1_A", goLayers, new Vector3(-5f, 4.5f, -7.2f), new Vector3(6f, 2.6f, 0.2f), C(0.88f, 0.44f, 0.13f, 0.75f), "ApptLayer");
			Box("Layer_2_3_2_G", goLayers, new Vector3(5f, 10.5f, -7.2f), new Vector3(6f, 2.6f, 0.2f), C(0.13f, 0.44f, 0.88f, 0.75f), "ApptLayer");

			// BlinkingLayers must find the layers before LayerManager hides them
			BlinkingLayers bl = goLayers.AddComponent<BlinkingLayers>();
			bl.m_sTagLayer = "ApptLayer";
			bl.m_colStartingColor = C(1f, 1f, 1f, 0.75f);
			bl.m_colEndingColor = C(1f, 1f, 1f, 0.35f);
			bl.m_fBlinkingDuration = 1f;

			LayerManager lm = SceneKit.Obj("LayerManager").AddComponent<LayerManager>();
			lm.m_fMaxAlphaLayer = 0.75f;
		}

		// ---- HideManager (tag "Hide"), ProceduralHouses (tags "MurRandom" / "ToitRandom") ---------------------------

		private static void BuildSurroundings()
		{
			GameObject goCity = SceneKit.Obj("Surroundings");
			Vector3[] avHouses = {
				new Vector3(-35f, 0f, -5f), new Vector3(35f, 0f, 0f), new Vector3(-25f, 0f, 40f),
				new Vector3(20f, 0f, 45f), new Vector3(-30f, 0f, -55f), new Vector3(30f, 0f, -55f) };
			for (int i = 0; i < avHouses.Length; i++)
			{
				float fH = 6f + 3f * (i % 3);
				GameObject goHouse = SceneKit.Obj("House_" + i, goCity, avHouses[i], "Hide");
				Mesh("House_" + i + "_Walls", goHouse, new Vector3(0f, fH / 2f, 0f), new Vector3(10f, fH, 10f), C(0.8f, 0.8f, 0.8f), "MurRandom");
				Mesh("House_" + i + "_Roof", goHouse, new Vector3(0f, fH + 1f, 0f), new Vector3(11f, 2f, 11f), C(0.6f, 0.3f, 0.2f), "ToitRandom");
			}

			ProceduralHouses ph = SceneKit.Obj("ProceduralHouses").AddComponent<ProceduralHouses>();
			ph.m_matMur1 = Mat(C(0.93f, 0.90f, 0.80f));
			ph.m_matMur2 = Mat(C(0.85f, 0.75f, 0.65f));
			ph.m_matMur3 = Mat(C(0.70f, 0.72f, 0.75f));
			ph.m_matToit1 = Mat(C(0.65f, 0.30f, 0.20f));
			ph.m_matToit2 = Mat(C(0.35f, 0.35f, 0.40f));
			ph.m_matToit3 = Mat(C(0.50f, 0.40f, 0.30f));

			HideManager hm = SceneKit.Obj("HideManager").AddComponent<HideManager>();
			hm.m_fDisappearTime = 2f;
			hm.m_fDisappearMaxDelay = 1f;
			hm.m_bDisableAfterHide = true;
			hm.m_bHideAtStart = true;
		}

		// ---- POIManager, AIpoi markers (tag "POI", ids of dataV2.xml) ---------------------------------------------

		private static void BuildPOIs()
		{
			GameObject goPois = SceneKit.Obj("POIs");
			Poi("POI_Park", goPois, "poi1", new Vector3(40f, 14f, 30f));
			Poi("POI_Station", goPois, "poi2", new Vector3(-60f, 14f, -40f));
			SceneKit.Obj("POIManager").AddComponent<POIManager>();
		}

		private static void Poi(string _strName, GameObject _goParent, string _strId, Vector3 _vPos)
		{
			// A flat marker (Y-up plane) that AIpoi turns towards the camera
			AIpoi poi = Box(_strName, _goParent, _vPos, new Vector3(5f, 0.3f, 5f), C(1f, 1f, 1f), "POI").AddComponent<AIpoi>();
			poi.m_strXMLID = _strId;
			poi.m_fVerticalMovement = 1f;
			poi.m_bIsBillboard = true;
			poi.m_bConstrainY = true;
			poi.m_fFadeTime = 0.5f;
			poi.m_texOverCursor = new Texture2D(32, 32);
			poi.m_texOverCursor.name = "Cursor_POI";
		}

		// ---- VegetationManager with its ClickableVegetation zones (the POI button's target) -----------------------

		private static GameObject BuildVegetation()
		{
			GameObject goZones = SceneKit.Obj("VegetationZones");
			GameObject goPark = Box("Vegetation_Park", goZones, new Vector3(40f, 0.1f, 30f), new Vector3(30f, 0.2f, 20f), C(0.2f, 0.8f, 0.2f, 0.1f));
			GameObject goAlley = Box("Vegetation_Alley", goZones, new Vector3(-45f, 0.1f, 20f), new Vector3(10f, 0.2f, 40f), C(0.5f, 0.9f, 0.3f, 0.1f));
			goPark.AddComponent<ClickableVegetation>().m_texTextureGUI = new Texture2D(200, 400);
			goAlley.AddComponent<ClickableVegetation>().m_texTextureGUI = new Texture2D(200, 300);

			VegetationManager vm = SceneKit.Obj("VegetationManager").AddComponent<VegetationManager>();
			vm.m_arrVegetationsZones = new GameObject[] { goPark, goAlley };
			vm.m_fFadeDuration = 0.4f;
			vm.m_fTargetedActiveAlpha = 0.6f;
			vm.m_fTargetedInactiveAlpha = 0.1f;
			return goZones;
		}

		// ---- Traffic: TraficFactory and its models, PathTF paths (tag "TraficManager"), PlayAnimOnTrigger ----------

		private static GameObject BuildTrafic()
		{
			// Models: in an inactive container (as prefabs); their clones are active roots
			GameObject goPrefabs = SceneKit.Obj("TraficPrefabs");
			GameObject goCarA = Vehicle("Car_A", goPrefabs, new Vector3(2f, 1.4f, 4.2f));
			GameObject goCarB = Vehicle("Car_B", goPrefabs, new Vector3(1.9f, 1.5f, 4.6f));
			GameObject goBus = Vehicle("Bus", goPrefabs, new Vector3(2.5f, 3f, 11f));
			goPrefabs.SetActive(false);

			TraficFactory tf = SceneKit.Obj("TraficFactory").AddComponent<TraficFactory>();
			TraficModels tmCars = new TraficModels("Cars", new GameObject[] { goCarA, goCarB });
			tmCars.m_iTagWeight = 3;
			TraficModels tmBuses = new TraficModels("Buses", new GameObject[] { goBus });
			tmBuses.m_iTagWeight = 1;
			tf.m_lstModels = new List<TraficModels> { tmCars, tmBuses };
			tf.ms_lstAvailableTags = new List<string> { "Cars", "Buses" };

			// The avenue pops vehicles and forks at its end to a loop or a back-and-forth shuttle road
			GameObject goTrafic = SceneKit.Obj("Trafic", null, Vector3.zero, "TraficManager");
			PathTF ptAvenue = Path("PathTF_Avenue", goTrafic, new Vector3(-90f, 0f, -30f), new Vector3(-40f, 0f, -30f), new Vector3(0f, 0f, -30f), new Vector3(60f, 0f, -30f));
			PathTF ptLoop = Path("PathTF_Loop", goTrafic, new Vector3(60f, 0f, -30f), new Vector3(60f, 0f, 40f), new Vector3(-60f, 0f, 40f), new Vector3(-60f, 0f, -30f));
			PathTF ptShuttle = Path("PathTF_Shuttle", goTrafic, new Vector3(60f, 0f, -30f), new Vector3(95f, 0f, -30f), new Vector3(95f, 0f, 25f));
			ptAvenue.m_bUseForks = true;
			ptAvenue.m_lstForks = new List<PathFork> { new PathFork(ptLoop, 2), new PathFork(ptShuttle, 1) };
			ptAvenue.m_lstTags = new List<int> { 0, 1 };
			ptAvenue.m_iMaxFollowersOnPath = 4;
			ptAvenue.m_iFollowersToPop = -1;
			ptAvenue.m_fStartDelay = 0.5f;
			ptAvenue.m_fWarmTime = 2f;
			ptLoop.m_eLoop = LOOP_TYPE.SOFT_LOOP;
			ptShuttle.m_eLoop = LOOP_TYPE.SOFT_LOOP;
			ptShuttle.m_bBackAndForth = true;

			// A gate that opens when a vehicle drives through its trigger
			GameObject goGate = Mesh("Gate", null, new Vector3(-40f, 2.5f, -36f), new Vector3(0.5f, 5f, 4f), C(0.4f, 0.4f, 0.45f));
			goGate.AddComponent<Animation>();
			GameObject goTrigger = SceneKit.Obj("GateTrigger", null, new Vector3(-40f, 1f, -30f));
			goTrigger.transform.localScale = new Vector3(3f, 3f, 8f);
			goTrigger.AddComponent<BoxCollider>().isTrigger = true;
			PlayAnimOnTrigger pat = goTrigger.AddComponent<PlayAnimOnTrigger>();
			pat.m_goToAnimate = goGate;
			pat.m_acAnimToPlay = new AnimationClip();
			pat.m_acAnimToPlay.name = "Gate_Open";
			return goTrafic;
		}

		private static GameObject Vehicle(string _strName, GameObject _goParent, Vector3 _vSize)
		{
			GameObject go = SceneKit.Obj(_strName, _goParent);
			Box(_strName + "_Body", go, new Vector3(0f, _vSize.y * 0.5f, 0f), _vSize, C(0.8f, 0.1f, 0.1f), "TFRandomizeMat");
			Mesh(_strName + "_Windows", go, new Vector3(0f, _vSize.y * 0.95f, 0f), new Vector3(_vSize.x * 0.9f, _vSize.y * 0.2f, _vSize.z * 0.6f), C(0.2f, 0.25f, 0.3f));
			Follower fo = go.AddComponent<Follower>();
			fo.m_bGetAutomaticHeight = true;
			fo.m_bRandomizeSameColor = true;
			fo.m_bConstrainY = true;
			return go;
		}

		private static PathTF Path(string _strName, GameObject _goParent, params Vector3[] _avPoints)
		{
			GameObject go = SceneKit.Obj(_strName, _goParent);
			GameObject goWayPoints = SceneKit.Obj("WayPoints", go);
			PathTF pt = go.AddComponent<PathTF>();
			pt.m_lstWayPoints = new List<GameObject>();
			for (int i = 0; i < _avPoints.Length; i++)
				pt.m_lstWayPoints.Add(SceneKit.Obj(_strName + "_WP" + i, goWayPoints, _avPoints[i]));
			pt.m_lstForks = new List<PathFork>();
			pt.m_lstTags = new List<int>();
			pt.m_iMaxFollowersOnPath = 6;
			pt.m_iFollowersToPop = 0;      // forks receive vehicles, they pop none
			pt.m_v2fSpeedRange = new Vector2(8f, 12f);
			pt.m_v2fSpawnDelayRange = new Vector2(3f, 6f);
			pt.m_bDebugMode = false;
			return pt;
		}

		// ---- Birds: AeroSimulator, flight area, anchors, a bird prefab (tag "ASBirdPrefab") -------------------------

		private static void BuildBirds()
		{
			// Order: the simulator, then the area (its Start computes the data that birds copy), then the anchors
			// (they spawn birds), then the prefab (active at start so that AeroSimulator finds it; hidden after)
			AeroSimulator aero = SceneKit.Obj("AeroSimulator").AddComponent<AeroSimulator>();
			aero.m_fWarmTime = 1f;
			SceneKit.Obj("Birds");

			// The area (a cylinder: radius 35 m, 10 to 34 m high) holds the roof anchor; the lamp is just below it
			GameObject goArea = Mesh("ASFlightArea_Park", null, new Vector3(10f, 22f, -10f), new Vector3(70f, 24f, 70f), C(0.5f, 0.8f, 1f, 0.2f), "ASFlightArea");
			goArea.AddComponent<ASFlightArea>();
			Anchor("ASAnchor_Roof", new Vector3(0f, 12.2f, 0f), goArea);
			Anchor("ASAnchor_Lamp", new Vector3(20f, 5f, -20f), goArea);

			GameObject goBird = Mesh("Bird_Pigeon", null, new Vector3(30f, 40f, 30f), new Vector3(0.2f, 0.2f, 0.4f), C(0.5f, 0.5f, 0.55f), "ASBirdPrefab");
			Mesh("Bird_Aile_L", goBird, new Vector3(-0.9f, 0f, 0f), new Vector3(1.5f, 0.1f, 0.5f), C(0.45f, 0.45f, 0.5f));
			Mesh("Bird_Aile_R", goBird, new Vector3(0.9f, 0f, 0f), new Vector3(1.5f, 0.1f, 0.5f), C(0.45f, 0.45f, 0.5f));
			goBird.AddComponent<Animation>();
			goBird.AddComponent<AudioSource>();
			ASBird bird = goBird.AddComponent<ASBird>();
			bird.m_fMoveSpeed = 3f;
			bird.m_aacSounds = new AudioClip[] {
				AudioClip.Create("Bird_TakeOff", 22050, 1, 44100, false),
				AudioClip.Create("Bird_Land", 22050, 1, 44100, false),
				AudioClip.Create("Bird_Sing", 44100, 1, 44100, false) };
			bird.m_aancAnimations = new AnimationClip[] { new AnimationClip(), new AnimationClip() };
			bird.m_aancAnimations[0].name = "Bird_Idle";
			bird.m_aancAnimations[1].name = "Bird_Fly";
		}

		private static void Anchor(string _strName, Vector3 _vPos, GameObject _goArea)
		{
			ASAnchor an = Mesh(_strName, null, _vPos, new Vector3(0.3f, 0.3f, 0.3f), C(1f, 0f, 0f), "ASAnchor").AddComponent<ASAnchor>();
			an.m_goLinkedFlightArea = _goArea;
			an.m_iNumBirdsToSpawn = 2;
			an.m_fChancesToStayAtStart = 0.6f;
		}

		// ---- 360° view: Camera360, the POI360's sphere (tag "Sphere360") with its flare, Sphere360 -------------------

		private static void BuildSphere360()
		{
			Vector3 v360 = new Vector3(500f, 1.6f, 500f);
			SceneKit.Obj("Camera360", null, v360).AddComponent<Camera>().fieldOfView = 75f;
			GameObject goSphere = Mesh("POI360_sphere", null, v360, new Vector3(20f, 20f, 20f), C(1f, 1f, 1f), "Sphere360");
			goSphere.GetComponent<Renderer>().enabled = false;
			SceneKit.Obj("POI360_flare", goSphere).AddComponent<LensFlare>().enabled = false;
			Sphere360 s360 = SceneKit.Obj("Sphere360Manager").AddComponent<Sphere360>();
			s360.m_fHorizontalSpeed = 0.8f;
			s360.m_fVerticalSpeed = 0.8f;
		}

		// ---- Cameras: BuildingCamera (BuildingBrowser, 7 zooms), AppartmentBrowserCamera, CameraIdle, lireVideo ----------

		private static Camera BuildCameras(GameObject _goTrafic)
		{
			// The zooms' watchboxes (their pivots), made invisible at start
			GameObject goWatch = SceneKit.Obj("Watchboxes");
			Vector3[] avPivots = {
				new Vector3(0f, 10f, 0f), new Vector3(0f, 8f, 0f), new Vector3(0f, 6f, 0f),
				new Vector3(10f, 6f, -7f), new Vector3(-10f, 6f, -7f), new Vector3(-10f, 6f, 7f), new Vector3(10f, 6f, 7f) };
			GameObject[] agoWatch = new GameObject[7];
			for (int i = 0; i < 7; i++)
			{
				agoWatch[i] = Mesh("Watchbox_Zoom" + (i + 1), goWatch, avPivots[i], new Vector3(4f, 4f, 4f), C(0f, 1f, 0f, 0.3f));
				agoWatch[i].AddComponent<SetVisibleAtStart>().m_bIsVisible = false;
			}

			GameObject goCam = SceneKit.Obj("BuildingCamera", null, new Vector3(0f, 70f, -120f), "MainCamera");
			goCam.transform.LookAt(avPivots[0]);
			Camera cam = goCam.AddComponent<Camera>();
			cam.fieldOfView = 60f;
			cam.farClipPlane = 2000f;
			goCam.AddComponent<AudioListener>();
			DepthOfField dof = goCam.AddComponent<DepthOfField>();
			dof.focalLength = 100f;
			dof.focalSize = 0.3f;
			BuildingBrowser bb = goCam.AddComponent<BuildingBrowser>();
			bb.m_eInitZoom = ZOOM_VALUE.ZOOM1;
			bb.m_goTrafic = _goTrafic;
			bb.m_fMinHeight = 5f;
			bb.m_fSwitchPartTime = 1f;
			bb.m_iStartAtPart = 3;      // all four floors
			// city (surroundings, POIs, traffic), district (surroundings, traffic), building (layers), 4 corner views
			bb.m_aZooms = new ZOOM_INFOS[] {
				Zoom(ZOOM_VALUE.ZOOM1, 120f, 70f, true, true, false, true, agoWatch[0], Vector2.zero, new Vector2(-20f, 25f)),
				Zoom(ZOOM_VALUE.ZOOM2, 70f, 40f, true, false, false, true, agoWatch[1], new Vector2(-90f, 90f), new Vector2(-15f, 20f)),
				Zoom(ZOOM_VALUE.ZOOM3, 35f, 15f, false, false, true, false, agoWatch[2], new Vector2(-60f, 60f), new Vector2(-10f, 30f)),
				Zoom(ZOOM_VALUE.ZOOM4, 18f, 8f, false, false, true, false, agoWatch[3], new Vector2(-45f, 45f), new Vector2(-10f, 30f)),
				Zoom(ZOOM_VALUE.ZOOM5, 18f, 8f, false, false, true, false, agoWatch[4], new Vector2(-45f, 45f), new Vector2(-10f, 30f)),
				Zoom(ZOOM_VALUE.ZOOM6, 18f, 8f, false, false, true, false, agoWatch[5], new Vector2(-45f, 45f), new Vector2(-10f, 30f)),
				Zoom(ZOOM_VALUE.ZOOM7, 18f, 8f, false, false, true, false, agoWatch[6], new Vector2(-45f, 45f), new Vector2(-10f, 30f)) };

			// Tagged MainCamera too: Camera.main (picking, Sphere360) is this one while the apartment view is on
			GameObject goApptCam = SceneKit.Obj("AppartmentBrowserCamera", null, new Vector3(0f, 8f, -14f), "MainCamera");
			goApptCam.transform.LookAt(Vector3.zero);
			goApptCam.AddComponent<Camera>().enabled = false;
			AppartmentBrowser ab = goApptCam.AddComponent<AppartmentBrowser>();
			ab.m_camBuildingCamera = cam;
			ab.m_fSwitchPartTime = 1f;
			ab.m_fHorizontalSpeed = 5f;
			ab.m_fVerticalSpeed = 5f;
			ab.m_fSpeedDamping = 0.05f;
			ab.m_v2fHorizontalClamp = Vector2.zero;
			ab.m_v2fVerticalClamp = new Vector2(-20f, 40f);
			ab.m_v2fZoomClamp = new Vector2(0.5f, 1.5f);

			CameraIdle ci = SceneKit.Obj("CameraIdle").AddComponent<CameraIdle>();
			ci.m_fDelayIdle = 20f;
			ci.m_v2fDelaySwitch = new Vector2(5f, 8f);

			SceneKit.Obj("lireVideo").AddComponent<lireVideo>();
			return cam;
		}

		private static ZOOM_INFOS Zoom(ZOOM_VALUE _eZoom, float _fDistance, float _fHeight, bool _bSurroundings, bool _bPOI, bool _bLayers, bool _bTrafic,
			GameObject _goWatchbox, Vector2 _vHClamp, Vector2 _vVClamp)
		{
			ZOOM_INFOS zi = new ZOOM_INFOS(_eZoom, _fDistance, _fHeight, _bSurroundings, _bPOI, _bLayers, _bTrafic, 3f, 3f, 2f);
			zi.m_goWatchbox = _goWatchbox;
			zi.m_v2fHorizontalClamp = _vHClamp;
			zi.m_v2fVerticalClamp = _vVClamp;
			zi.m_fDamping = 0.1f;
			zi.m_fInertia = 0.1f;
			return zi;
		}

		// ---- Decorations: clouds, billboards, sky, moving tower, crane, fountain, boat, fader --------------------------

		private static void BuildDecorations(Camera _camBuilding, bool _bDay)
		{
			// NuagesManager drifts the clouds (tag "Nuage")
			GameObject goClouds = SceneKit.Obj("Clouds");
			goClouds.AddComponent<NuagesManager>();
			for (int i = 0; i < 3; i++)
				Mesh("Nuage_" + i, goClouds, new Vector3(-60f + 60f * i, 90f + 5f * i, 20f * i - 20f), new Vector3(30f, 4f, 18f), C(1f, 1f, 1f, 0.8f), "Nuage").AddComponent<Nuage>();

			// Billboard trees (planes facing the main camera)
			for (int i = 0; i < 2; i++)
				Mesh("Tree_Sprite_" + i, null, new Vector3(-15f + 30f * i, 4f, -20f), new Vector3(6f, 0.05f, 8f), C(0.2f, 0.5f, 0.2f)).AddComponent<Billboard>();

			SkyCam sc = SceneKit.Obj("SkyCam").AddComponent<SkyCam>();
			sc.m_trsLinkedCam = _camBuilding.transform;
			sc.m_fRotationBySecond = _bDay ? 0.4f : 0.2f;

			// MovingBuilding: the tower's top, raised 10 m when seen from afar, comes down as the camera closes in from 150 m to 60 m
			GameObject goTower = SceneKit.Obj("Tower", null, new Vector3(-45f, 0f, 45f));
			Mesh("Tower_Body", goTower, new Vector3(0f, 15f, 0f), new Vector3(8f, 30f, 8f), C(0.6f, 0.65f, 0.7f));
			GameObject goTop = SceneKit.Obj("Tower_TopAnchor", goTower, new Vector3(0f, 30f, 0f));
			GameObject goTopPart = Mesh("Tower_Top", goTop, Vector3.zero, new Vector3(5f, 6f, 5f), C(0.5f, 0.55f, 0.6f));
			MovingBuilding mb = SceneKit.Obj("MovingBuildings").AddComponent<MovingBuilding>();
			mb.m_goCamera = _camBuilding.gameObject;
			MovingBuildingStruct mbs = new MovingBuildingStruct();
			mbs.m_arrObjetsToMove = new GameObject[] { goTopPart };
			mbs.m_goLandmark = goTower;
			mbs.m_fTotalMovingDistance = 10f;
			mbs.m_fBeginMoveDistance = 150f;
			mbs.m_fEntirelyMovedDistance = 60f;
			mb.m_arrMovingBuildings = new MovingBuildingStruct[] { mbs };

			// A crane: its jib turns (Rotate), its hook goes up and down (Translate), the cable follows both (LineRendererFollow)
			GameObject goCrane = SceneKit.Obj("Crane", null, new Vector3(30f, 0f, -15f));
			Mesh("Crane_Mast", goCrane, new Vector3(0f, 12.5f, 0f), new Vector3(1f, 25f, 1f), C(0.9f, 0.75f, 0.1f));
			GameObject goJib = SceneKit.Obj("Crane_Jib", goCrane, new Vector3(0f, 25f, 0f));
			Rotate rot = goJib.AddComponent<Rotate>();
			rot.m_fAxisXRotationBySecond = 0f;
			rot.m_fAxisYRotationBySecond = 6f;
			rot.m_fAxisZRotationBySecond = 0f;
			Mesh("Crane_JibArm", goJib, new Vector3(8f, 0f, 0f), new Vector3(20f, 0.8f, 0.8f), C(0.9f, 0.75f, 0.1f));
			GameObject goCraneTop = SceneKit.Obj("Crane_Top", goJib, new Vector3(15f, 0f, 0f));
			GameObject goHook = Mesh("Crane_Hook", null, new Vector3(45f, 15f, -15f), new Vector3(0.6f, 0.6f, 0.6f), C(0.3f, 0.3f, 0.3f));
			Translate tr = goHook.AddComponent<Translate>();
			tr.m_Translate_X = new TransformOpsValues();
			tr.m_Translate_Y = new TransformOpsValues(-8f, 4f, true, true);
			tr.m_Translate_Z = new TransformOpsValues();
			GameObject goCable = SceneKit.Obj("Crane_Cable", goCrane);
			goCable.AddComponent<LineRenderer>().positionCount = 2;
			goCable.AddComponent<LineRendererFollow>().m_atrsPointsToFollow = new Transform[] { goCraneTop.transform, goHook.transform };

			// Scale: the fountain's jet grows and shrinks
			Scale sca = Mesh("Fountain_Jet", null, new Vector3(40f, 1f, 30f), new Vector3(1f, 2f, 1f), C(0.6f, 0.8f, 1f, 0.7f)).AddComponent<Scale>();
			sca.m_Scale_X = new TransformOpsValues();
			sca.m_Scade_Y = new TransformOpsValues(1.5f, 2f, true, true);
			sca.m_Scale_Z = new TransformOpsValues();

			// Fader: a full-screen black overlay for fades
			Texture2D texBlack = new Texture2D(1, 1);
			texBlack.SetPixel(0, 0, Color.black);
			texBlack.Apply();
			Fader fa = SceneKit.Obj("Fader").AddComponent<Fader>();
			fa.m_texFader = texBlack;
			fa.m_fTimeFading = 1f;
		}

		// ---- The canvas: everything GUIManager, GUIAnimator and the UI scripts find ---------------------------------

		private static Canvas BuildCanvas(GUIManager _gum, GameObject _goVegetationZones)
		{
			// Centred on the screen, so that UI world positions are screen pixels (screen-space overlay)
			GameObject goCanvas = Ui("Canvas", null, W, H, W / 2f, H / 2f);
			Canvas canvas = goCanvas.AddComponent<Canvas>();

			// Behind the menus: the apartment's background picture and the panel that takes the model's drags
			Raw("ImageAppartFullscreenBackgroundImage", goCanvas, W, H);
			Trigger(Img("MoveAppartPanel", goCanvas, W, H, 0f, 0f, C(1f, 1f, 1f, 0f)),
				(EventTriggerType.PointerEnter, _gum.AllowAppartModelMove), (EventTriggerType.PointerExit, _gum.ForbidAppartModelMove));

			// Zoom buttons: the grids, the button model (cloned per zoom of the data), day/night buttons
			GameObject goGridHor = Pivot(Ui("GridZoomButtonHor", goCanvas, 160f, 360f, -W / 2f, 0f), 0f, 0.5f);
			Pivot(Ui("GridZoomButtonVer", goCanvas, W, 140f, 0f, -H / 2f), 0.5f, 0f);
			GameObject goZoomBut = Ui("ZoomButton", goGridHor, 110f, 110f, 80f, 0f);
			goZoomBut.AddComponent<Button>();
			goZoomBut.AddComponent<ButtonScript>();
			Img("CircleOut", goZoomBut, 110f, 110f, 0f, 0f, C(0.25f, 0.25f, 0.25f, 0.8f));
			Img("CircleIn", goZoomBut, 86f, 86f, 0f, 0f, C(1f, 1f, 1f, 0.8f));
			Raw("Icon", goZoomBut, 56f, 56f);
			Txt("Label", goZoomBut, 160f, 30f, 0f, -70f, "Zoom").gameObject.AddComponent<Outline>();
			Btn("ButtonDay", goGridHor, 70f, 70f, 80f, -150f, _gum.ClickButtonDayNight);
			Btn("ButtonNight", goGridHor, 70f, 70f, 80f, -150f, _gum.ClickButtonDayNight);

			// Top bar: back to the menu (or to zoom 1), the building's name, the compass; the POI button
			GameObject goBackMenu = Btn("BackToMenuButton", goCanvas, 60f, 60f, -W / 2f + 40f, H / 2f - 40f, () => _gum.goToScene("Menu"));
			Img("BackToMenuButton_IconHome", goBackMenu, 40f, 40f, 0f, 0f, C(1f, 1f, 1f));
			Img("BackToMenuButton_IconBack", goBackMenu, 40f, 40f, 0f, 0f, C(1f, 1f, 1f));
			Txt("NomBatiment", goCanvas, 400f, 40f, 0f, H / 2f - 30f, "");
			GameObject goCompas = Img("Compas", goCanvas, 90f, 90f, W / 2f - 60f, H / 2f - 60f, C(1f, 1f, 1f, 0.8f));
			Compas co = goCompas.AddComponent<Compas>();
			co.m_trsNorth = SceneKit.Obj("North", null, new Vector3(0f, 0f, 500f)).transform;
			co.m_rtrsArrow = (RectTransform)Img("CompasArrow", goCompas, 20f, 80f, 0f, 0f, C(0.9f, 0.1f, 0.1f)).transform;
			TogglePOIButton tpb = null;
			GameObject goPoiBut = Btn("POIButton", goCanvas, 80f, 80f, W / 2f - 60f, -H / 2f + 60f, () => tpb.OnCLickButton());
			tpb = goPoiBut.AddComponent<TogglePOIButton>();
			tpb.m_goTarget = _goVegetationZones;
			tpb.m_goVegetationManager = GameObject.Find("VegetationManager");
			Pivot(Raw("MenuTypePlante", goCanvas, 200f, 400f, W / 2f, 0f), 0f, 0.5f);   // slides in from the right

			// Apartment types: the grids (below the screen until shown) and the panel model (cloned per layer)
			GameObject goGridAppHor = Pivot(Ui("GridMenuAppartHor", goCanvas, 240f, 200f, -W / 2f + 170f, -H / 2f), 0f, 1f);
			GridLayoutGroup glgHor = goGridAppHor.AddComponent<GridLayoutGroup>();
			glgHor.cellSize = new Vector2(220f, 40f);
			glgHor.spacing = new Vector2(0f, 4f);
			GameObject goPanel = Img("PanelUnAppart", goGridAppHor, 220f, 40f, 0f, 0f, C(0f, 0f, 0f, 0.6f));
			goPanel.AddComponent<PanelAppartScript>();
			Img("ColorRect", goPanel, 30f, 30f, -90f, 0f, C(1f, 1f, 1f));
			Txt("Label", goPanel, 170f, 30f, 20f, 0f, "");
			GameObject goCadre = Pivot(Ui("CadreGridMenuAppartVer", goCanvas, W, 200f, 0f, -H / 2f), 0.5f, 1f);
			Img("PanelTitreUnAppartVer", goCadre, W, 40f, 0f, -20f, C(0f, 0f, 0f, 0.6f));
			Pivot(Ui("GridMenuAppartVer", goCadre, W, 160f, 0f, -40f), 0.5f, 1f).AddComponent<GridLayoutGroup>().cellSize = new Vector2(W / 3f, 32f);

			// Media menus: POI (left / top) and apartment view (left / top), hidden by GUIManager at start
			MediaMenu(_gum, "POIMenuHor", goCanvas, 340f, H, true, true);
			MediaMenu(_gum, "POIMenuVer", goCanvas, W, 300f, false, true);
			GameObject goApptHor = MediaMenu(_gum, "ApptViewMenuHor", goCanvas, 300f, H, true, false);
			GameObject goApptVer = MediaMenu(_gum, "ApptViewMenuVer", goCanvas, W, 260f, false, false);
			ToggleArrows("ToggleApptMenuHor", goApptHor, 320f, 0f);
			ToggleArrows("ToggleApptMenuVer", goApptVer, 0f, -280f);

			// Apartment view buttons: floors (StageButtons), back to the building, the stages of the model
			GameObject goStageHor = Ui("StageButtonContainerHor", goCanvas, 60f, 140f, W / 2f - 50f, 0f);
			Ui("StageButtonContainerVer", goCanvas, 140f, 60f, 0f, -H / 2f + 50f);
			StageButton("AddStageButton", goStageHor, 30f, true);
			StageButton("RemoveStageButton", goStageHor, -30f, false);
			GameObject goBackHor = Ui("BackToBuildingButtonContainerHor", goCanvas, 70f, 70f, W / 2f - 50f, H / 2f - 150f);
			Ui("BackToBuildingButtonContainerVer", goCanvas, 70f, 70f, -W / 2f + 50f, -H / 2f + 50f);
			QuitApptViewScript qav = null;
			GameObject goBackBuilding = Btn("BackToBuildingButton", goBackHor, 60f, 60f, 0f, 0f, () => qav.BackToBuilding());
			qav = goBackBuilding.AddComponent<QuitApptViewScript>();
			GameObject goEditStages = Img("ApptViewCadreStageButtons", goCanvas, 60f, 130f, W / 2f - 50f, -H / 2f + 140f, C(0f, 0f, 0f, 0.5f));
			Btn("ApptViewAddStageButton", goEditStages, 50f, 50f, 0f, 30f, _gum.AddApptStage);
			Btn("ApptViewRemoveStageButton", goEditStages, 50f, 50f, 0f, -30f, _gum.RemoveApptStage);
			GameObject goBack360 = Ui("BackFrom360ToBuilding", goCanvas, 60f, 60f, -W / 2f + 40f, H / 2f - 110f);
			goBack360.AddComponent<Button>().onClick.AddListener(() => _gum.LaunchFadeFrom360ToBuilding());
			Raw("BackFrom360Icon", goBack360, 60f, 60f);

			// Full-screen picture: backdrop (a click on it closes a video), scroll panel (Image + ScrollRect, the wheel zooms)
			Img("ImageAppartFullscreenBackground", goCanvas, W, H, 0f, 0f, C(0f, 0f, 0f, 0.7f)).AddComponent<Button>().onClick.AddListener(_gum.ClickImageAppartFullscreen);
			GameObject goFsPanel = Img("ImageAppartFullscreenScrollPanel", goCanvas, W, H, 0f, 0f, C(0f, 0f, 0f, 0.85f));
			Trigger(goFsPanel, (EventTriggerType.Scroll, _gum.OnScrollImageAppartFullscreen));
			GameObject goFsImage = Raw("ImageAppartFullscreen", goFsPanel, W, H);
			goFsImage.AddComponent<ImageAppartFullscreenScript>();
			goFsPanel.AddComponent<ScrollRect>().content = (RectTransform)goFsImage.transform;

			// Transition overlays (transparent; the day/night ones are switched off once GUIManager has found them)
			Img("TransitionBackground", goCanvas, W, H, 0f, 0f, C(0f, 0f, 0f, 0f));
			Img("360TransitionBackground", goCanvas, W, H, 0f, 0f, C(0f, 0f, 0f, 0f));
			Img("DayToNightTransitionBackground", goCanvas, W, H, 0f, 0f, C(0.05f, 0.05f, 0.2f, 0f)).AddComponent<SetActiveAtStart>().m_bIsActive = false;
			Img("NightToDayTransitionBackground", goCanvas, W, H, 0f, 0f, C(1f, 1f, 0.9f, 0f)).AddComponent<SetActiveAtStart>().m_bIsActive = false;
			return canvas;
		}

		// An EventTrigger on _go with one entry an event type, each calling its handler (as the scene's persistent listeners)
		private static void Trigger(GameObject _go, params (EventTriggerType, UnityAction)[] _arrEntries)
		{
			EventTrigger et = _go.AddComponent<EventTrigger>();
			foreach ((EventTriggerType eType, UnityAction act) in _arrEntries)
			{
				EventTrigger.Entry entry = new EventTrigger.Entry { eventID = eType };
				entry.callback.AddListener(act);
				et.triggers.Add(entry);
			}
		}

		// A POI or apartment media menu: background, title (POI), scroll container (ScrollRect) with its panel holding
		// the image and text models, and its scrollbar. Hor: a left column; Ver: a top band.
		private static GameObject MediaMenu(GUIManager _gum, string _strName, GameObject _goCanvas, float _fW, float _fH, bool _bHor, bool _bPoi)
		{
			GameObject goMenu = Img(_strName, _goCanvas, _fW, _fH, _bHor ? -W / 2f : 0f, _bHor ? 0f : H / 2f, C(0.1f, 0.1f, 0.12f, 0.85f));
			Pivot(goMenu, _bHor ? 0f : 0.5f, _bHor ? 0.5f : 1f);
			// The swipe that closes or opens the menu
			Trigger(goMenu, (EventTriggerType.PointerDown, _gum.PointerDownCloseMenuWithFinger), (EventTriggerType.PointerUp, _gum.PointerUpCloseMenuWithFinger));
			if (_bPoi)
				Txt("TitrePOI", goMenu, _fW - 20f, 40f, _bHor ? _fW / 2f : 0f, _bHor ? _fH / 2f - 30f : -30f, "");
			GameObject goContainer = Ui(_bPoi ? "POIScrollContainer" : "AppartScrollContainer", goMenu, _fW, _fH - 60f, _bHor ? _fW / 2f : 0f, _bHor ? -30f : -_fH / 2f - 30f);
			GameObject goPanel = Ui(_bPoi ? "POIPanelScroll" : "PanelScroll", goContainer, _fW, 20f);
			Raw(_bPoi ? "ImagePOI" : "ImageAppart", goPanel, _fW - 30f, 160f).AddComponent<ImageAppartScript>();
			Txt(_bPoi ? "TextPOI" : "TextAppart", goPanel, _fW - 30f, 80f, 0f, 0f, "");
			Scrollbar sb = Img(_bPoi ? "ScrollbarPOI" : "ScrollbarAppartView", goContainer, _bHor ? 12f : _fW, _bHor ? _fH - 60f : 12f,
				_bHor ? _fW / 2f - 8f : 0f, _bHor ? 0f : -(_fH - 60f) / 2f + 8f, C(1f, 1f, 1f, 0.5f)).AddComponent<Scrollbar>();
			// A column scrolls vertically, a band horizontally
			ScrollRect sr = goContainer.AddComponent<ScrollRect>();
			sr.content = (RectTransform)goPanel.transform;
			sr.horizontal = !_bHor;
			sr.vertical = _bHor;
			if (_bHor)
				sr.verticalScrollbar = sb;
			else
				sr.horizontalScrollbar = sb;
			return goMenu;
		}

		// ToggleApptMenu: the arrow tab of an apartment menu (its Start finds IconRight / IconLeft)
		private static void ToggleArrows(string _strName, GameObject _goMenu, float _fX, float _fY)
		{
			GameObject go = Img(_strName, _goMenu, 40f, 80f, _fX, _fY, C(0.1f, 0.1f, 0.12f, 0.85f));
			go.AddComponent<ToggleApptMenu>();
			Img("IconRight", go, 24f, 24f, 0f, 0f, C(1f, 1f, 1f));
			Img("IconLeft", go, 24f, 24f, 0f, 0f, C(1f, 1f, 1f));
		}

		private static void StageButton(string _strName, GameObject _goContainer, float _fY, bool _bAdd)
		{
			GameObject go = Img(_strName, _goContainer, 50f, 50f, 0f, _fY, C(1f, 1f, 1f, 0.9f));
			go.AddComponent<StageButtons>().m_bAddStage = _bAdd;
			Img(_strName + "_Icon", go, 30f, 30f, 0f, 0f, C(0.2f, 0.2f, 0.2f));
		}
	}
}
