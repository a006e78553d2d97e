/*
 * Steps through the scene's maps with a full-screen fade. Start collects the tagged objects whose
 * names begin with "Map", sorts them, builds a 1x1 fader texture and shows the first map at
 * once. A non-instant change fades to the fader colour while lowering the camera, swaps the active
 * map at full cover, restores the camera height and fades back out. An index past either end loads
 * the next or previous scene instead. All state is static and reached through the first instance;
 * a new MapManager starts on the first map.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : MonoBehaviour {
	
	/* public variables */
	public float m_fFadeTime = 0.5f;
	public Color m_colFader = Color.white;
	public float m_fZoomSpeed;
	public string m_strPrevScene;
	public string m_strNextScene;
	public GameObject m_goBtnPrevious;
	public GameObject m_goBtnMenu;
	
	
	/* private variables */
	private static bool ms_bIsFading = false;
	/// <summary>
	/// True means fading towards the fader colour, and false means fading back to the scene.
	/// </summary>
	private static bool ms_bFadeDir;
	private static int ms_iCurMapIndex;
	private static int ms_iMapIndexToGo;
	private static float ms_fFadeTimer;
	private static float ms_fFadeRatio;
	private static float ms_fBaseCameraHeight;
	private static Vector3 ms_v3fCurCameraPos;
	
	
	/* private static variables */
	private static List<GameObject> ms_lstMaps;
	private static MapManager ms_singleton;
	private static Texture2D ms_texFader;
	
	
	void Start() {
		if(ms_singleton == null) {
			ms_singleton = this;
			// The camera is put back to this height after each zoomed fade-in.
			ms_fBaseCameraHeight = Camera.main.transform.position.y;
			ms_v3fCurCameraPos = Camera.main.transform.position;
			
			gatherMaps();
			initFader();
			gotoMap(0, true);
			
		} else {
			Debug.LogError("MapManager.cs (Start) on gameobject '" + this.gameObject.name + "' : An instance of this singleton already exists on gameobject '" + ms_singleton.gameObject.name + "'. Disabling duplicate.");
			this.enabled = false;
		}

	}
	
	
	void Update() {

		if(Input.GetMouseButtonDown(0)) {
			RaycastHit hit = new RaycastHit();

			// A hit on a ClickablePlane takes priority over a ClickableTarget on the same
			// transform.
			bool bTouch = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit);
			if(bTouch) {
				if(hit.transform.GetComponent<ClickablePlane>() != null) {
					hit.transform.GetComponent<ClickablePlane>().PlaneClicked();
				} else if(hit.transform.GetComponent<ClickableTarget>() != null) {
					hit.transform.GetComponent<ClickableTarget>().TargetClicked();
				}
			}
		}

		updateTransitionAnimation();
	}
	
	
	void OnGUI() {
		if(ms_bIsFading) {
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), ms_texFader);
		}
	}
	
	
	private static void updateTransitionAnimation() {
		if(ms_bIsFading) {
			ms_fFadeTimer += Time.deltaTime;
			// With m_fFadeTime 0.5, the ratio is 0.5 after 0.25 s. On the fade-out pass the alpha
			// is then 1 - 0.5.
			ms_fFadeRatio = ms_fFadeTimer / ms_singleton.m_fFadeTime;
			
			// Set fader alpha
			changeFaderAlphaTo(ms_bFadeDir ? ms_fFadeRatio : 1.0f - ms_fFadeRatio);
			
			// Zoom while animing, if necessary
			if(ms_bFadeDir && ms_singleton.m_fZoomSpeed > 0.0f) {
				// The camera descends m_fZoomSpeed units per second, and only while fading in.
				ms_v3fCurCameraPos.y -= ms_singleton.m_fZoomSpeed * Time.deltaTime;
				Camera.main.transform.position = ms_v3fCurCameraPos;
			}
			
			if(ms_fFadeRatio >= 1.0f) {
				ms_fFadeRatio = 1.0f;
				if(ms_bFadeDir) {
					// The maps are swapped while the screen is fully covered. This call may load
					// another scene instead.
					applyGotoMap();
					
					// Reset position for fade out
					ms_v3fCurCameraPos.y = ms_fBaseCameraHeight;
					Camera.main.transform.position = ms_v3fCurCameraPos;
					
					// Starting the fade-out resets the timer, so the fade-out takes another
					// m_fFadeTime.
					startFade(false);
				} else {
					ms_bIsFading = false;
				}
			}
		}
	}
	
	
	private static void gatherMaps() {
		
		GameObject[] rawMaps = GameObject.FindGameObjectsWithTag("AKIMap");
		ms_lstMaps = new List<GameObject>();	
		foreach(GameObject go in rawMaps) {
			// The name test ignores case under the current culture.
			if(go.name.StartsWith("Map", System.StringComparison.CurrentCultureIgnoreCase)) {
				ms_lstMaps.Add(go);
			}
		}
		// The list order sets the map order used by every index.
		ms_lstMaps.Sort(CustomTools.sortGameObjectByName);
	}

	private static void initFader() {
		if(ms_texFader == null) {
			ms_texFader = new Texture2D(1, 1);
			ms_texFader.SetPixel(0, 0, ms_singleton.m_colFader);
			ms_texFader.Apply();
		}
		
		// A negative fade time is replaced by a tiny positive one, so a fade ends on the next
		// frame.
		if(ms_singleton.m_fFadeTime < 0.0f) {
			ms_singleton.m_fFadeTime = 0.000001f;
		}
	}
	

	private static void startFade(bool _bFadeDir) {
		ms_bFadeDir = _bFadeDir;
		ms_fFadeTimer = 0.0f;
		ms_bIsFading = true;
	}
	
	
	private static void changeFaderAlphaTo(float _fNewAlpha) {
		if(_fNewAlpha < 0.0f) {
			_fNewAlpha = 0.0f;
		} else if(_fNewAlpha > 1.0f) {
			_fNewAlpha = 1.0f;
		}
		
		// Update and apply
		ms_singleton.m_colFader.a = _fNewAlpha;
		ms_texFader.SetPixel(0, 0, ms_singleton.m_colFader);
		ms_texFader.Apply();
	}


	public void prevMap(bool _bInstant = false) {
		gotoPrevMap(_bInstant);
	}
	

	public static void gotoNextMap(bool _bInstant = false) {
		// No bounds check is done here; applyGotoMap turns an out-of-range index into a scene
		// change.
		gotoMap(ms_iCurMapIndex + 1, _bInstant);
	}
	
	
	public static void gotoPrevMap(bool _bInstant = false) {
		gotoMap(ms_iCurMapIndex - 1, _bInstant);
	}
	
	
	public static void gotoFirstMap(bool _bInstant = false) {
		gotoMap(0, _bInstant);
	}
	
	
	public static void gotoLastMap(bool _bInstant = false) {
		gotoMap(ms_lstMaps.Count - 1, _bInstant);
	}
	
	
	private static void gotoMap(int _iMapIndex, bool _bInstant = false) {
		ms_iMapIndexToGo = _iMapIndex;
		
		if(!_bInstant) {
			// Calling this during a fade replaces the target index and restarts the fade-in from
			// time zero.
			startFade(true);
		} else {
			applyGotoMap();
		}
	}
	
	
	private static void applyGotoMap() {
		// If the map exists in the list
		if(ms_iMapIndexToGo < ms_lstMaps.Count && ms_iMapIndexToGo >= 0) {
			
			ms_iCurMapIndex = ms_iMapIndexToGo;
			for(int i = 0; i < ms_lstMaps.Count; ++i) {
				ms_lstMaps[i].SetActive(i == ms_iCurMapIndex);
			}

			// If not the first map, change to menu button for previous
			ms_singleton.m_goBtnPrevious.SetActive(ms_iCurMapIndex != 0);
			ms_singleton.m_goBtnMenu.SetActive(ms_iCurMapIndex == 0);
		}

		// Abord: we need to change scene
		else if(ms_iMapIndexToGo >= ms_lstMaps.Count && !string.IsNullOrEmpty(ms_singleton.m_strNextScene)) {
			// With an empty scene name nothing happens, and the current map index stays as it was.
			Application.LoadLevel(ms_singleton.m_strNextScene);
		}
		else if(ms_iMapIndexToGo < 0 && !string.IsNullOrEmpty(ms_singleton.m_strPrevScene)) {
			Application.LoadLevel(ms_singleton.m_strPrevScene);
		}
	}
	
	public static void gotoLastMap(GameObject _goClicked) {
		gotoLastMap(false);
	}
}
