/*
 * Shows one apartment model at a time through an orbiting camera and steps through its parts. The
 * first instance's Start records the camera's starting pose and picks the building and apartment
 * cameras. loadAppartment then gets the model's part list from AppartmentManager, switches to the
 * apartment camera, sizes the zoom from the parts' bounds and lowers part 0. Each Update reads
 * drag and scroll or pinch input, eases the zoom distance, orbits the world origin and eases
 * speeds toward their targets. All state is static and shared, and a tween counter blocks part
 * changes until iTween calls onChangingPartComplete.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppartmentBrowser : MonoBehaviour {

    /// <summary>
    /// Seconds per part tween; Start keeps any non-negative value and falls back to 2 seconds for a
    /// negative one.
    /// </summary>
    public float m_fSwitchPartTime = 1.0f;

    public float m_fHorizontalSpeed = 5.0f;
    public float m_fVerticalSpeed = 5.0f;
    /// <summary>
    /// Per-frame Lerp factor that eases the current speeds toward the wanted speeds; clamp damping
    /// is added to it at a limit.
    /// </summary>
    public float m_fSpeedDamping = 0.05f;

    /// <summary>
    /// Min and max of the summed per-frame rotation steps. Equal x and y, such as the default
    /// zeros, turn clamping off for that axis.
    /// </summary>
    public Vector2 m_v2fHorizontalClamp = Vector2.zero;
    public Vector2 m_v2fVerticalClamp = Vector2.zero;

    /// <summary>
    /// Range of the multiplier applied to the start zoom distance; initZoom starts at y, the
    /// farthest setting.
    /// </summary>
    public Vector2 m_v2fZoomClamp = new Vector2(0.5f, 1.5f);
    public Camera m_camBuildingCamera;

    /// <summary>
    /// True while the apartment camera is enabled. It gates Update and lets repeated camera-switch
    /// calls do nothing.
    /// </summary>
    private static bool ms_bAppartmentCamSet = false;

    private static bool ms_bMustHClamp = false;
    private static bool ms_bMustVClamp = false;
    private static Vector2 m_v2fHClamp = Vector2.zero;
    private static Vector2 m_v2fVClamp = Vector2.zero;

    /// <summary>
    /// Vector2.zero means there is no previous sample, so the first frame of a drag produces no
    /// delta.
    /// </summary>
    private static Vector2 m_v2fPrevMousePos = Vector2.zero;
    private static Vector2 m_v2fMouseDelta = Vector2.zero;

    private static Vector3 m_v3fBuildingLookAt = Vector3.zero;
    private static Vector3 m_v3fUnitZoomDir = Vector3.zero;

    private static Vector3 m_v3fOriginPosition = Vector3.zero;
    private static Quaternion m_quatOriginRotation = Quaternion.identity;

    private static Camera m_camBuilding;
    private static Camera m_camAppartment;

    private static List<OBJECT_PART> m_lstAppartmentParts;
    private static OBJECT_PART m_partCurrent;

    /// <summary>
    /// Part count of the loaded apartment; valid indices run from 0 to count - 1.
    /// </summary>
    public static int ms_iMaxPartsIndex = 0;
    /// <summary>
    /// Number of part tweens in flight; setAppartmentPart refuses changes while it isn't zero.
    /// </summary>
    public static int ms_iChangingParts = 0;
    /// <summary>
    /// -1 means no part is shown yet, so a request for index 0 passes the one-step check as a
    /// downward move.
    /// </summary>
    public static int ms_iCurPartIndex = -1;

    private static float ms_fTime = 1.0f;

    private static float ms_fHSpeed = 0.0f;
    private static float ms_fVSpeed = 0.0f;

    /// <summary>
    /// Sum of applied horizontal steps, compared against the clamp range. It is only updated when
    /// clamping is on.
    /// </summary>
    private static float ms_fCurHorizontalRotation = 0.0f;
    private static float ms_fCurHorizontalSpeed = 0.0f;
    /// <summary>
    /// Target speed set from the drag; ms_fCurHorizontalSpeed eases toward it.
    /// </summary>
    private static float ms_fWtdHorizontalSpeed = 0.0f;

    private static float ms_fCurVerticalRotation = 0.0f;
    private static float ms_fCurVerticalSpeed = 0.0f;
    private static float ms_fWtdVerticalSpeed = 0.0f;

    /// <summary>
    /// Extra Lerp factor that grows while the view pushes past a limit, so the speed dies out
    /// faster.
    /// </summary>
    private static float ms_fHClampDamping = 0.0f;
    private static float ms_fVClampDamping = 0.0f;

    private static float ms_fCurZoomValue = 1.0f;
    private static float ms_fZoomDelta = 0.0f;
    /// <summary>
    /// Twice the larger horizontal extent of the parts' combined bounds; the current zoom value
    /// multiplies it.
    /// </summary>
    private static float ms_fStartZoomDistance = 0.0f;

    public static string ms_strAppartmentSize = "";
    public static string ms_strAppartmentGroup = "";
    public static string ms_strAppartmentName = "";
    public static string ms_strAppartmentModelName = "";

    /// <summary>
    /// First instance whose Start ran. Static methods use it for the transform, the zoom clamp and
    /// the iTween callback target.
    /// </summary>
    private static AppartmentBrowser m_singleton = null;

    private static Transform m_trsOriginPosition = null;

    void Start() {
        // Only the first instance records the origin pose and resolves the cameras; the lines
        // after this block run for every instance.
        if (m_singleton == null) {
            m_singleton = this;

            m_v3fOriginPosition = transform.position;
            m_quatOriginRotation = transform.rotation;

            defineCameras();
        }

        // For example, 0.5 stays 0.5 and -1 becomes 2.
        ms_fTime = m_fSwitchPartTime >= 0.0f ? m_fSwitchPartTime : 2.0f;

        ms_bMustHClamp = !(m_v2fHorizontalClamp.x == m_v2fHorizontalClamp.y);
        ms_bMustVClamp = !(m_v2fVerticalClamp.x == m_v2fVerticalClamp.y);

        ms_fHSpeed = m_fHorizontalSpeed;
        ms_fVSpeed = m_fVerticalSpeed;

        m_v2fHClamp = m_v2fHorizontalClamp;
        m_v2fVClamp = m_v2fVerticalClamp;

        ms_strAppartmentSize = "";
        ms_strAppartmentName = "";
        ms_strAppartmentModelName = "";
    }

    void Update() {
        // Input is ignored in gallery mode and while the building camera is active.
        if (!ms_bIsGallery && ms_bAppartmentCamSet) {
            getMovement();
            setZoomDistance();
            rotateAroundPivot();

            // Lerp clamps t to 1. With damping 0.05, a current speed of 0 and a target of 5, the
            // first frame gives 0.25. Once clamp damping reaches 0.95, the speed snaps straight to
            // its target.
            ms_fCurHorizontalSpeed = Mathf.Lerp(ms_fCurHorizontalSpeed, ms_fWtdHorizontalSpeed, m_fSpeedDamping + ms_fHClampDamping);
            ms_fCurVerticalSpeed = Mathf.Lerp(ms_fCurVerticalSpeed, ms_fWtdVerticalSpeed, m_fSpeedDamping + ms_fVClampDamping);

            // Runs last, after the zoom and rotation have moved the camera this frame.
            CustomTools.lookAt(gameObject, Vector3.zero, true, 0.0f);
        }
    }

    /// <summary>
    /// A default Bounds is centred at the origin with zero size, so the origin is always inside the
    /// result. Parts spanning x -4..4 and z -2..6 give extents 4 and 4, a start distance of 8, and
    /// 12 at the default zoom of 1.5. An empty list gives 0.
    /// </summary>
    private static void initZoom() {
        // Get appartment real child parts bounds
        Bounds bdsChildParts = new Bounds();
        foreach(OBJECT_PART objPart in m_lstAppartmentParts) {
            bdsChildParts.Encapsulate(objPart.m_bdsBoundsPart);
        }
        
        ms_fStartZoomDistance = Mathf.Max(bdsChildParts.extents.x, bdsChildParts.extents.z) * 2;
        ms_fZoomDelta = 0.0f;

        ms_fCurZoomValue = m_singleton.m_v2fZoomClamp.y;
    }

    /// <summary>
    /// With two touches the pinch sets the delta: spreading the fingers 100 px further apart gives
    /// +0.1, which lowers the zoom value and moves the camera closer. Otherwise the scroll wheel
    /// axis is used.
    /// </summary>
    private void setZoomDistance() {
        if (Input.touchCount == 2) {
            // Find the position in the previous frame of each touch.
            Touch touchZero = Input.GetTouch(0);
            Touch touchOne = Input.GetTouch(1);

            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

            // Find the magnitude of the vector (the distance) between the touches in each frame.
            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

            // Find the difference in the distances between each frame.
            ms_fZoomDelta = -((prevTouchDeltaMag - touchDeltaMag) * 0.001f);
        } else {
            ms_fZoomDelta = Input.GetAxis("Mouse ScrollWheel");
        }

        if ((GUIManager.ms_gumInstance.CanAppartModelZoom()) && ms_fZoomDelta != 0.0f) {
            // A positive delta shrinks the multiplier, and the clamp keeps it inside
            // m_v2fZoomClamp.
            float fZoomValue = ms_fCurZoomValue - ms_fZoomDelta;
            fZoomValue = Mathf.Clamp(fZoomValue, m_v2fZoomClamp.x, m_v2fZoomClamp.y);

            if (fZoomValue != ms_fCurZoomValue) {
                ms_fCurZoomValue = fZoomValue;
            }
        }

        // Moves 10% of the way each frame toward the point on the origin ray at start distance ×
        // zoom value, for example 8 × 1.5 = 12. A camera sitting at the origin has a zero
        // direction and targets the origin.
        transform.position = Vector3.Lerp(transform.position, transform.position.normalized * (ms_fStartZoomDistance * ms_fCurZoomValue), 0.1f);
    }

    /// <summary>
    /// The delta is the mouse movement since the last frame × 0.01. A 100 px drag right gives 1.0 ×
    /// speed 5 = 5, clamped to ±5. Releasing the button zeroes the target speeds so the camera
    /// eases to a stop.
    /// </summary>
    private static bool getMovement() {
        bool bIsDragging = false;

        if (Input.GetMouseButton(0)) {
            if (m_v2fPrevMousePos != Vector2.zero) {
                m_v2fMouseDelta = ((Vector2)Input.mousePosition - m_v2fPrevMousePos) * 0.01f;
                bIsDragging = true;
            }

            m_v2fPrevMousePos = Input.mousePosition;
        } else {
            m_v2fPrevMousePos = m_v2fMouseDelta = Vector2.zero;
            ms_fWtdHorizontalSpeed = ms_fWtdVerticalSpeed = 0.0f;
        }

        if (GUIManager.ms_gumInstance.CanAppartModelMove() && bIsDragging) {
            // Flipped so dragging upward gives a negative vertical speed.
            m_v2fMouseDelta.y = -m_v2fMouseDelta.y;

            ms_fWtdHorizontalSpeed = Mathf.Clamp(m_v2fMouseDelta.x * ms_fHSpeed, -ms_fHSpeed, ms_fHSpeed);
            ms_fWtdVerticalSpeed = Mathf.Clamp(m_v2fMouseDelta.y * ms_fVSpeed, -ms_fVSpeed, ms_fVSpeed);
        }

        return bIsDragging;
    }

    /// <summary>
    /// Each axis first predicts its next summed rotation. Past the min while the target speed is ≤
    /// 0, or past the max while it is ≥ 0, the target becomes zero and damping grows by |speed| /
    /// maxSpeed × 0.2 each frame; for example, 2.5 of 5 adds 0.1. The step is still applied, so the
    /// view can run slightly past the limit while it slows.
    /// </summary>
    private static void rotateAroundPivot() {
        if (ms_bMustHClamp) {
            if ((ms_fWtdHorizontalSpeed <= 0.0f && ms_fCurHorizontalRotation + ms_fCurHorizontalSpeed < m_v2fHClamp.x) ||
                 (ms_fWtdHorizontalSpeed >= 0.0f && ms_fCurHorizontalRotation + ms_fCurHorizontalSpeed > m_v2fHClamp.y)) {

                ms_fHClampDamping += (Mathf.Abs(ms_fCurHorizontalSpeed) / ms_fHSpeed) * 0.2f;

                ms_fWtdHorizontalSpeed = 0.0f;
            } else {
                ms_fHClampDamping = 0.0f;
            }
            ms_fCurHorizontalRotation += ms_fCurHorizontalSpeed;
        }

        // Horizontal orbit turns about the world up axis through the origin.
        m_singleton.transform.RotateAround(Vector3.zero, Vector3.up, ms_fCurHorizontalSpeed);

        if (ms_bMustVClamp) {
            if ((ms_fWtdVerticalSpeed <= 0.0f && ms_fCurVerticalRotation + ms_fCurVerticalSpeed < m_v2fVClamp.x) ||
                (ms_fWtdVerticalSpeed >= 0.0f && ms_fCurVerticalRotation + ms_fCurVerticalSpeed > m_v2fVClamp.y)) {

                ms_fVClampDamping += (Mathf.Abs(ms_fCurVerticalSpeed) / ms_fVSpeed) * 0.2f;

                ms_fWtdVerticalSpeed = 0.0f;
            } else {
                ms_fVClampDamping = 0.0f;
            }
            ms_fCurVerticalRotation += ms_fCurVerticalSpeed;
        }

        // Vertical orbit turns about the camera's current right axis, which changes with each
        // horizontal turn.
        m_singleton.transform.RotateAround(Vector3.zero, m_singleton.transform.right, ms_fCurVerticalSpeed);
    }

    /// <summary>
    /// The component must sit on a GameObject with a Camera. If no building camera is assigned,
    /// Camera.main is used with a warning; if there is none, only errors are logged.
    /// </summary>
    private void defineCameras() {
        m_camAppartment = GetComponent<Camera>();
        if (m_camAppartment != null) {
            if (m_camBuildingCamera == null) {
                m_camBuildingCamera = Camera.main;
                if (m_camBuildingCamera != null) {
                    Debug.LogWarning("AppartmentBrowser (Start) : No building camera assigned. Got the main camera instead. May result in unexpected behavior.");
                } else {
                    Debug.LogError("AppartmentBrowser (Start) : Can't find any camera to be used as the building camera.");
                }
            }

            m_camBuilding = m_camBuildingCamera;
        } else {
            Debug.LogError("AppartmentBrowser (Start) : Script must be attached to a gameobject with a Camera component.");
        }
    }

    /// <summary>
    /// Returns true when a part list exists for the model name, even an empty one. The size may be
    /// empty but not null, and the group and name must be non-empty. The group is only stored when
    /// no list exists.
    /// </summary>
    public static bool loadAppartment(string _strAppartmentSize, string _strAppartmentGroup, string _strAppartmentName, string _strAppartModelName) {
        bool bIsAppartmentSet = false;

        if ((_strAppartmentSize != null) && !string.IsNullOrEmpty(_strAppartmentGroup) && !string.IsNullOrEmpty(_strAppartmentName)) {
            ms_strAppartmentSize = _strAppartmentSize;
            // getAppartmentParts returns null for an empty or unknown model name.
            m_lstAppartmentParts = AppartmentManager.getAppartmentParts(_strAppartModelName);
            if (m_lstAppartmentParts != null) {
                ms_iMaxPartsIndex = m_lstAppartmentParts.Count;
                if (ms_iMaxPartsIndex > 0) {
                    ms_strAppartmentName = _strAppartmentName;
                    ms_strAppartmentModelName = _strAppartModelName;

                    ms_bIsGallery = false;

                    GUIAnimator.TransitionBackground(0.9f, GUIManager.ms_gumInstance.BuildingToAppartTransition, null);

                    AppartmentManager.setAppartmentsPartsActive(true, m_lstAppartmentParts);

                    setAppartmentCamera();
                    initZoom();

                    ms_fCurHorizontalSpeed = ms_fCurVerticalSpeed = 0.0f;
                    ms_fHClampDamping = ms_fVClampDamping = 0.0f;
                    ms_fCurHorizontalRotation = ms_fCurVerticalRotation = 0.0f;

                    // Reset so setAppartmentPart(0) passes the one-step check and isn't blocked by
                    // a leftover tween count.
                    ms_iCurPartIndex = -1;
                    ms_iChangingParts = 0;

                    setAppartmentPart(0);
                } else {
                    // An empty part list selects gallery mode, so Update skips input; initZoom
                    // then sets a start distance of 0.
                    ms_bIsGallery = true;
                    setAppartmentCamera();
                    initZoom();

                    ms_fCurHorizontalSpeed = ms_fCurVerticalSpeed = 0.0f;
                    ms_fHClampDamping = ms_fVClampDamping = 0.0f;
                    ms_fCurHorizontalRotation = ms_fCurVerticalRotation = 0.0f;
                }

                bIsAppartmentSet = true;
            } else {
                // With no list at all, the names are stored, gallery mode is set and the GUI
                // transition is run directly; the method returns false.
                ms_strAppartmentSize = _strAppartmentSize;
                ms_strAppartmentGroup = _strAppartmentGroup;
                ms_strAppartmentName = _strAppartmentName;
                ms_strAppartmentModelName = _strAppartModelName;

                ms_bIsGallery = true;
                GUIManager.ms_gumInstance.BuildingToAppartTransition(null);
            }
        }

        return bIsAppartmentSet;
    }

    /// <summary>
    /// Lifts the parts back to the stored height and hides them; the list stays loaded.
    /// </summary>
    public static void unloadAppartment() {
        if (m_lstAppartmentParts != null) {
            AppartmentManager.resetAppartmentPartsHeight(m_lstAppartmentParts);
            AppartmentManager.setAppartmentsPartsActive(false, m_lstAppartmentParts);
        }
    }

    public static void setAppartmentCamera() {
        // Only a real switch resets the camera to the pose recorded in Start.
        if (!ms_bAppartmentCamSet) {
            m_camBuilding.enabled = false;
            m_camAppartment.enabled = true;

            ms_bAppartmentCamSet = true;

            m_camAppartment.transform.position = m_v3fOriginPosition;
            m_camAppartment.transform.rotation = m_quatOriginRotation;
        }
    }

    /// <summary>
    /// Unloads the apartment before switching back to the building camera.
    /// </summary>
    public static void setBuildingCamera() {
        if (ms_bAppartmentCamSet) {
            unloadAppartment();

            m_camBuilding.enabled = true;
            m_camAppartment.enabled = false;

            ms_bAppartmentCamSet = false;
        }
    }

    /// <summary>
    /// Accepts only an in-range index one step from the current one while no tween runs. From 2, a
    /// request for 3 moves down, 1 moves up, and 4 returns false. The index is updated before the
    /// tween finishes.
    /// </summary>
    public static bool setAppartmentPart(int _iPartIndex) {
        if (ms_iChangingParts == 0) {
            bool bMovingDown = (_iPartIndex > ms_iCurPartIndex);

            if ((_iPartIndex >= 0 && _iPartIndex < ms_iMaxPartsIndex) && (Mathf.Abs(_iPartIndex - ms_iCurPartIndex) == 1)) {
                if (bMovingDown) {
                    moveAppartmentPartsDown(_iPartIndex);
                } else {
                    moveAppartmentPartsUp(_iPartIndex);
                }

                ms_iCurPartIndex = _iPartIndex;

                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// The requested part becomes current and tweens to y 0, keeping its x and z. The counter rises
    /// before the tween so the completion callback balances it.
    /// </summary>
    private static void moveAppartmentPartsDown(int _iPartIndex) {
        m_partCurrent = m_lstAppartmentParts[_iPartIndex];

        Vector3 v3fPos = m_partCurrent.m_goPart.transform.position;
        v3fPos.y = 0.0f;

        ms_iChangingParts++;

        iTween.MoveTo(m_partCurrent.m_goPart, iTween.Hash(
                                                      "name", "itwMovePart" + _iPartIndex,
                                                      "position", v3fPos,
                                                      "easetype", "easeOutExpo",
                                                      "time", ms_fTime,
                                                      "oncompletetarget", m_singleton.gameObject,
                                                      "oncomplete", "onChangingPartComplete"));
    }

    /// <summary>
    /// Lifts the part currently shown, not the requested one, back to the stored height, then makes
    /// the requested part current. For example, going from 1 to 0 raises part 1 and leaves part 0,
    /// lowered earlier, on top.
    /// </summary>
    private static void moveAppartmentPartsUp(int _iPartIndex) {
        Vector3 v3fPos = m_partCurrent.m_goPart.transform.position;
        v3fPos.y = AppartmentManager.m_fStoredHeight;

        ms_iChangingParts++;

        iTween.MoveTo(m_partCurrent.m_goPart, iTween.Hash(
                                                      "name", "itwMovePart" + _iPartIndex,
                                                      "position", v3fPos,
                                                      "easetype", "easeOutQuad",
                                                      "time", ms_fTime,
                                                      "oncompletetarget", m_singleton.gameObject,
                                                      "oncomplete", "onChangingPartComplete"));

        m_partCurrent = m_lstAppartmentParts[_iPartIndex];
    }

    /// <summary>
    /// iTween calls this by name on the singleton's GameObject when a part tween ends.
    /// </summary>
    public void onChangingPartComplete() {
        ms_iChangingParts--;
        GUIManager.ms_gumInstance.ChangingPartComplete();
    }

    /// <summary>
    /// Set by loadAppartment; false until an empty or missing part list is loaded.
    /// </summary>
    private static bool ms_bIsGallery = false;
    public static bool IsGallery() { return ms_bIsGallery; }

}
