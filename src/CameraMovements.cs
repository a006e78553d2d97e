/*
 * Orbits the camera around a pivot placed on the watch box of each zoom level. It blends between
 * preset zoom levels and turns mouse drags or idle commands into smoothed rotation speeds. onStart
 * validates the zoom table, applies the initial or saved zoom, and restores a saved orientation.
 * Each frame, onUpdate either orbits the camera from the current speeds or, during a zoom
 * transition, moves the look-at point and depth-of-field values toward the new pivot. setZoom
 * moves the pivot, resets speeds and starts an iTween move whose completion callback clears
 * m_bCamMoving. The pivot, current zoom and saved camera live in statics that other scripts and
 * the next onStart read.
 */
using UnityEngine;

public class CameraMovements : MonoBehaviour {

    [Header("Choose initial camera zoom value.")]
    public ZOOM_VALUE m_eInitZoom;
    public GameObject m_goTrafic;
    /// <summary>
    /// Set to the first instance that runs onStart. CameraIdle sends zoom and movement commands
    /// through it.
    /// </summary>
    public static CameraMovements m_singleton;

    [Header("Will pivot on a building's point of interest if possible.")]
    public bool m_bPivotToBuilding = true;

    [Header("Un THOUSAND METERS ! NO MORE \"feet\" !")]
    public float m_fMinHeight = 20.0f;

    [Header("Value in meters.")]
    public float m_fLeanMaxValue = 10.0f;

    /// <summary>
    /// Indexed by (int)ZOOM_VALUE: checkZoomValues walks the first MAX_ZOOM entries, and setZoom
    /// and setCameraPivot read m_aZooms[(int)zoom], so the order of entries must match the enum.
    /// </summary>
    [Header("Slow down camera when clamping rotation to make the \"blocking\" feeling less important.")]
    public ZOOM_INFOS[] m_aZooms = new ZOOM_INFOS[3] {
        new ZOOM_INFOS(ZOOM_VALUE.ZOOM1, 020.0f, 005.0f, false, false, false, false, 03.0f, 10.0f, 10.0f),
        new ZOOM_INFOS(ZOOM_VALUE.ZOOM2, 050.0f, 020.0f, false, false, false, false, 03.0f, 10.0f, 10.0f),
        new ZOOM_INFOS(ZOOM_VALUE.ZOOM3, 100.0f, 050.0f, false, false, false, false, 03.0f, 10.0f, 10.0f) };


    [Header("Zoom 1 depth of field values.")]
    public float m_fFarFocalDistance = 100.0f;
    public float m_fNearFocalDistance = 30.0f;
    public float m_fFarFocalSize = 0.3f;
    public float m_fNearFocalSize = 0.5f;
    [Header("No pun intended...")]

    public bool m_bDebug = false;

    /// <summary>
    /// True only while an animated zoom transition runs: startZoom sets it and endZoomTransition
    /// clears it. While it is set, setZoom ignores requests and drag orbiting is suspended.
    /// </summary>
    public bool m_bCamMoving = false;
    public bool m_bCornerClamped = false;
    /// <summary>
    /// Picks the direction of the depth-of-field blend in onUpdate: toward zoom 1 or away from it.
    /// </summary>
    public bool m_bLastZoomWas1 = false;


    private const int m_iNumCorners = 4;
    private const int m_iNumZoomValues = (int)ZOOM_VALUE.MAX_ZOOM;

    /// <summary>
    /// A value of -1 means no zoom has been applied yet, which sends setZoom down its first-call
    /// path.
    /// </summary>
    private int m_iIndexCurZoom = -1;
    private float m_fMoveTimer = 0;

    /// <summary>
    /// Degrees of orbit built up since the last resetValues, compared with the zoom's clamp range
    /// in rotateAround.
    /// </summary>
    private float m_fCurHorizontalRotation = 0.0f;
    private float m_fCurVerticalRotation = 0.0f;
    /// <summary>
    /// Added to the zoom's damping as the Lerp factor, so speed decays faster once a clamp is hit.
    /// </summary>
    private float m_fHClampDamping = 0.0f;
    private float m_fVClampDamping = 0.0f;
    /// <summary>
    /// Current speeds are the degrees per frame passed to RotateAround. Wanted speeds are targets
    /// set by drag or setMovement, and cameraMove eases the current speeds toward them.
    /// </summary>
    private float m_fCurHorizontalSpeed = 0.0f;
    private float m_fWtdHorizontalSpeed = 0.0f;
    private float m_fCurVerticalSpeed = 0.0f;
    private float m_fWtdVerticalSpeed = 0.0f;
    private float m_fCurSegmentRatio = 0.0f;
    /// <summary>
    /// Degrees of orbit per unit of arc at the zoom 1 distance: 360 / (2π·r). For example, r = 20
    /// gives about 2.86.
    /// </summary>
    private float m_fRotationBySpeed = 0.0f;
    private float m_fBuildingHeight = 0.0f;
    /// <summary>
    /// Extra distance added to the zoom distance in keepCameraAway; clampLeaning keeps it within 0
    /// and m_fLeanMaxValue.
    /// </summary>
    private float m_fLeanValue = 0.0f;

    private static Vector2 m_v2fPrevMousePos = Vector2.zero;
    private static Vector2 m_v2fMouseDelta = Vector2.zero;
    /// <summary>
    /// m_v3fStartCam is the pivot position when a transition began, m_v3fProjectedCam is the
    /// look-at point blended from it during the transition, and m_v3fProjectionToGo is the new
    /// pivot position it blends toward.
    /// </summary>
    private static Vector3 m_v3fStartCam = Vector3.zero;
    private static Vector3 m_v3fProjectedCam = Vector3.zero;
    private static Vector3 m_v3fProjectionToGo = Vector3.zero;

    private SEGMENT[] m_asegBuildingSegments;
    private SEGMENT m_segSegmentToLook = null;
    private static Transform m_trsCameraPivot;

    private GameObject m_goDEBUG;
    public static ZOOM_VALUE m_eCurZoom = ZOOM_VALUE.ZOOM_NONE;

    private GameObject m_goPOIButton;

    /// <summary>
    /// Written by saveCamera and read once by the next onStart, which then clears m_bIsSaved.
    /// </summary>
    private static bool m_bIsSaved = false;
    private static float m_fSavedCurVerticalRotation = 0.0f;
    private static float m_fSavedLeanValue = 0.0f;
    private static ZOOM_VALUE m_eSavedZoomValue = ZOOM_VALUE.ZOOM_NONE;
    private static Vector3 m_v3fSavedCamPos = Vector3.zero;

    void Start()
    {
        onStart();
    }

    /// <summary>
    /// Order matters here. loadCamera runs before setZoom so a saved zoom replaces m_eInitZoom.
    /// loadCameraOrientation runs after it, because setZoom calls resetValues, which would
    /// otherwise wipe the restored lean and vertical rotation.
    /// </summary>
    protected void onStart()
    {
        if (m_singleton == null)
        {
            m_singleton = this;
        }

        m_goPOIButton = GameObject.Find("POIButton");
        // These statics keep their values from earlier runs, so they are cleared before the first
        // zoom is applied.
        m_eCurZoom = ZOOM_VALUE.ZOOM_NONE;
        m_v2fPrevMousePos = m_v2fMouseDelta = Vector2.zero;
        m_v3fProjectedCam = m_v3fProjectionToGo = Vector3.zero;
        m_trsCameraPivot = null;

        loadCamera();

        if (m_bDebug == true)
        {
            m_goDEBUG = GameObject.CreatePrimitive(PrimitiveType.Cube);
            m_goDEBUG.name = "TEST_CubeCamMovements";
        }

        // The initial zoom must lie inside the enum range and every table entry must validate. The
        // immediate flag places the camera directly, with no tween.
        if ((int)m_eInitZoom < m_iNumZoomValues && checkZoomValues() == true)
        {
            setZoom(m_eInitZoom, true);
            loadCameraOrientation();

            if (HideManager.ms_bStartHide == true && m_aZooms[m_iIndexCurZoom].m_bDisplaySurroundings == true)
            {
                HideManager.hideHide(true);
                HideManager.showHide(false);
            }
        }
        else
        {
            Debug.LogError("CameraMovement.cs (Start) : Invalid zoom infos or invalid init zoom value.");
        }
    }

    /// <summary>
    /// Creates the pivot on first use as a sibling of the camera, under the camera's parent, so
    /// orbiting the camera does not carry the pivot with it. It then moves the pivot onto the new
    /// level's watch box.
    /// </summary>
    void setCameraPivot(ZOOM_VALUE _eNewZoom)
    {
        if (m_trsCameraPivot == null)
        {
            m_trsCameraPivot = new GameObject("CameraPivot").transform;
            m_trsCameraPivot.transform.parent = transform.parent;
        }

        m_trsCameraPivot.position = m_aZooms[(int)_eNewZoom].m_goWatchbox.transform.position;
    }

    /// <summary>
    /// Checks every entry without stopping at the first failure, so each invalid entry gets its own
    /// validate call. It also derives m_fRotationBySpeed from the ZOOM1 entry.
    /// </summary>
    bool checkZoomValues()
    {
        bool bZoomValuesValid = true;

        for (int i = 0; i < m_iNumZoomValues; i++)
        {
            if (m_aZooms[i].validate(m_trsCameraPivot) == false)
            {
                bZoomValuesValid = false;
            }
            else
            {
                if (m_aZooms[i].m_eZoomValue == ZOOM_VALUE.ZOOM1)
                {
                    m_fRotationBySpeed = 360.0f / (Mathf.PI * m_aZooms[i].m_fZoomDistance * 2.0f);                 
                }
            }
        }

        return bZoomValuesValid;
    }


    void gatherBuildingInfos(ZOOM_VALUE _eNewZoom)
    {
    }

    void Update()
    {
        onUpdate();
    }

    /// <summary>
    /// When no transition is running, the camera orbits from the speeds. During a transition it
    /// only moves the look-at point and the depth of field, while iTween moves the camera itself.
    /// </summary>
    protected void onUpdate()
    {
        if (m_bCamMoving == false)
        {
            updateCamMovement();          
        }
        else
        {
            // Movement towards target
            if (m_v3fProjectionToGo != Vector3.zero)
            {
                // The fraction is elapsed time over transition time, and Vector3.Lerp clamps it to
                // 1. With a 3 second transition, after 1.5 seconds the look-at point is halfway
                // between the old and new pivots. A zero target is treated as no target.
                m_fMoveTimer += Time.deltaTime;
                m_v3fProjectedCam = Vector3.Lerp(m_v3fStartCam, m_v3fProjectionToGo, m_fMoveTimer / m_aZooms[m_iIndexCurZoom].m_fTransitionTime);
                
            }

            if (GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>() != null)
            {
                // The same time fraction blends the depth of field. Going to zoom 1 moves from the
                // near values toward the far ones, and otherwise the blend runs the other way. For
                // example, far 100, near 30 and a fraction of 0.25 give 100·0.25 + 30·0.75 = 47.5.
                float rapport = m_fMoveTimer / m_aZooms[m_iIndexCurZoom].m_fTransitionTime;

                if (m_bLastZoomWas1)
                {
                    GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>().focalLength = m_fFarFocalDistance * rapport + m_fNearFocalDistance * (1 - rapport);
                    GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>().focalSize = m_fFarFocalSize * rapport + m_fNearFocalSize * (1 - rapport);
                }
                else
                {
                    GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>().focalLength = m_fNearFocalDistance * rapport + m_fFarFocalDistance * (1 - rapport);
                    GetComponent<UnityStandardAssets.ImageEffects.DepthOfField>().focalSize = m_fNearFocalSize * rapport + m_fFarFocalSize * (1 - rapport);
                }
            }

            // Re-aims the camera every frame at the blended point while iTween carries the camera
            // along.
            lookAt(m_v3fProjectedCam, true);
        }
    }

    /// <summary>
    /// Clears speeds, accumulated rotations, lean and the transition timer, so a new zoom starts at
    /// rest and its clamp range is measured from the new position.
    /// </summary>
    void resetValues()
    {
        m_fWtdHorizontalSpeed = m_fWtdVerticalSpeed = 0.0f;
        m_fCurHorizontalSpeed = m_fCurVerticalSpeed = 0.0f;
        m_fCurHorizontalRotation = m_fCurVerticalRotation = 0.0f;
        m_fLeanValue = 0.0f;

        m_fMoveTimer = 0.0f;
        m_bCornerClamped = false;

        m_segSegmentToLook = null;
    }

    /// <summary>
    /// Maps 0 through 4 onto ZOOM1 through ZOOM5; any other value does nothing.
    /// </summary>
    public void startSetZoom(int zoomTarget)
    {
        switch (zoomTarget)
        {
            case 0:
                setZoom(ZOOM_VALUE.ZOOM1);
                break;
            case 1:
                setZoom(ZOOM_VALUE.ZOOM2);
                break;
            case 2:
                setZoom(ZOOM_VALUE.ZOOM3);
                break;
            case 3:
                setZoom(ZOOM_VALUE.ZOOM4);
                break;
            case 4:
                setZoom(ZOOM_VALUE.ZOOM5);
                break;
            default:
                break;
        }
    }

    public void setZoom(ZOOM_VALUE _eNewZoom, bool _bImmediate = false)
    {
        // Requests made during a transition, or for the current zoom, are ignored.
        if (m_bCamMoving == false && _eNewZoom != m_eCurZoom)
        {
            // When leaving zoom 1, an active POI toggle is clicked off first and then the button
            // is hidden. In every other case the button is shown only at zoom 1.
            if (_eNewZoom != ZOOM_VALUE.ZOOM1 && m_eCurZoom == ZOOM_VALUE.ZOOM1)
            {
                if (m_goPOIButton.GetComponent<TogglePOIButton>().m_bToggle)
                {
                    m_goPOIButton.GetComponent<TogglePOIButton>().OnCLickButton();
                }
                    
                m_goPOIButton.SetActive(false);

            }
            else
            {
                m_goPOIButton.SetActive(_eNewZoom == ZOOM_VALUE.ZOOM1);
            }

            // Skipped on the first call, when there is no previous pivot to blend from and no GUI
            // state to switch.
            if (m_iIndexCurZoom != -1)
            {
                // Must be captured before setCameraPivot moves the pivot, so the transition starts
                // from the old pivot position.
                m_v3fStartCam = m_v3fProjectedCam = m_trsCameraPivot.position;

                if (_eNewZoom == ZOOM_VALUE.ZOOM1)
                {
                    GUIManager.ms_gumInstance.ShowZoomButtons();
                    GUIManager.ms_gumInstance.HideMenuAppart(true, GUIManager.m_bHorizontalRes);
                    m_bLastZoomWas1 = true;
                }
                else
                {
                    GUIManager.ms_gumInstance.HideZoomButtons(GUIManager.m_bHorizontalRes);
                    m_bLastZoomWas1 = false;
                }
            }

            setCameraPivot(_eNewZoom);
            gatherBuildingInfos(_eNewZoom);

            // Effects are turned off using the old index before it is overwritten. On the first
            // call the look-at point is set straight to the new pivot.
            if (m_iIndexCurZoom != -1)
                m_aZooms[m_iIndexCurZoom].deactivateEffects(gameObject);
            else
                m_v3fProjectedCam = m_trsCameraPivot.position;

            resetValues();


            // The index must be updated before startZoom, lookAt and onChangeZoomActions, since
            // all three read m_aZooms[m_iIndexCurZoom].
            m_eCurZoom = _eNewZoom;
            m_iIndexCurZoom = (int)_eNewZoom;

            startZoom(_bImmediate);
            lookAt(m_v3fProjectedCam, _bImmediate);
            onChangeZoomActions(_bImmediate);

            // Stored last, as the target that onUpdate blends m_v3fProjectedCam toward.
            m_v3fProjectionToGo = m_trsCameraPivot.position;
        }
    }

    /// <summary>
    /// An immediate zoom teleports the camera. Otherwise it raises m_bCamMoving and clears the
    /// previous mouse position, so the first drag after the transition is not measured against a
    /// stale point. It then restarts the named tween, whose oncomplete message calls
    /// endZoomTransition on this object.
    /// </summary>
    void startZoom(bool _bImmediate)
    {
        Vector3 v3fDestination = getZoomDestination();
        m_aZooms[m_iIndexCurZoom].activateEffects(gameObject);

        if (_bImmediate == true)
        {
            transform.position = v3fDestination;
        }
        else
        {
            m_bCamMoving = true;
            m_v2fPrevMousePos = Vector2.zero;

            iTween.StopByName("itwSetZoom");
            iTween.MoveTo(gameObject, iTween.Hash("name", "itwSetZoom",
                                                  "position", v3fDestination,
                                                  "easetype", "easeInOutSine",
                                                  "oncomplete", "endZoomTransition",
                                                  "time", m_aZooms[m_iIndexCurZoom].m_fTransitionTime));
        }
    }
    /// <summary>
    /// Keeps the camera's horizontal bearing from the pivot, sets the horizontal distance to the
    /// zoom distance and sets the height to the start height. For example, a pivot at the origin
    /// and a camera at (30, 40, 40) give a direction of (0.6, 0, 0.8). With distance 20 the
    /// destination is (12, startHeight, 16). A camera right above the pivot has a zero direction
    /// and lands over the pivot.
    /// </summary>
    Vector3 getZoomDestination()
    {
        Vector3 v3fHOnlyPos = Vector3.zero;

        v3fHOnlyPos = transform.position - m_trsCameraPivot.position;
        v3fHOnlyPos.y = 0.0f;

        v3fHOnlyPos = m_trsCameraPivot.position + (v3fHOnlyPos.normalized * m_aZooms[m_iIndexCurZoom].m_fZoomDistance);
        v3fHOnlyPos.y = m_aZooms[m_iIndexCurZoom].m_fStartHeight;

        return v3fHOnlyPos;
    }

    /// <summary>
    /// Applies the new level's display flags to the surroundings, POIs, layers and traffic object.
    /// Layers are only hidden here; this method shows none.
    /// </summary>
    void onChangeZoomActions(bool _bImmediate = false)
    {
        if (m_aZooms[m_iIndexCurZoom].m_bDisplaySurroundings == true)
        {
            HideManager.showHide(_bImmediate);
        }
        else
        {
            HideManager.hideHide(_bImmediate);
        }

        POIManager.setPOIVisible(m_aZooms[m_iIndexCurZoom].m_bDisplayPOI, _bImmediate);

        if (m_aZooms[m_iIndexCurZoom].m_bDisplayLayers != true)
        {
            LayerManager.hideLayers(string.Empty, false);
        }
        
        if (m_goTrafic != null)
            m_goTrafic.SetActive(m_aZooms[m_iIndexCurZoom].m_bDisplayTrafic);
    }

    /// <summary>
    /// Called by iTween when the zoom move finishes; it unblocks orbiting and further zoom changes.
    /// </summary>
    void endZoomTransition()
    {
        m_bCamMoving = false;
        GUIManager.ms_gumInstance.EnableClick(m_eCurZoom);
    }

    /// <summary>
    /// Orbiting only runs while the Camera component is enabled.
    /// </summary>
    void updateCamMovement()
    {
        if (GetComponent<Camera>().enabled == true)
        {
            getMovement();
            cameraMove();
        }
    }

    /// <summary>
    /// Turns a left-button drag into wanted speeds. On the first pressed frame only the position is
    /// recorded. Later frames scale the pixel delta by 0.01: a 50 px drag to the right gives 0.5,
    /// and with a horizontal speed of 10 the wanted speed is 5, clamped to ±10. While idle mode is
    /// active, mouse input is ignored and the wanted speeds come from setMovement.
    /// </summary>
    bool getMovement()
    {
        bool bCheckInput = false;

        if (CameraIdle.isActive() == false)
        {
            if (Input.GetMouseButton(0) == true)
            {

                if (m_v2fPrevMousePos != Vector2.zero)
                {
                    m_v2fMouseDelta = ((Vector2)Input.mousePosition - m_v2fPrevMousePos) * 0.01f;
                    bCheckInput = true;
                }

                m_v2fPrevMousePos = Input.mousePosition;
            }
            else
            {
                // Releasing the button zeroes the wanted speeds, so the orbit eases to a stop.
                m_v2fPrevMousePos = m_v2fMouseDelta = Vector2.zero;
                m_fWtdHorizontalSpeed = m_fWtdVerticalSpeed = 0.0f;
            }

            if (GUIManager.ms_gumInstance.CanAppartModelMove() == true && bCheckInput  == true)
            {
                // Inverts y in place, so getMouseDelta returns the inverted value only on frames
                // where this branch ran.
                m_v2fMouseDelta.y = -m_v2fMouseDelta.y;
                m_fWtdHorizontalSpeed = Mathf.Clamp(m_v2fMouseDelta.x * m_aZooms[m_iIndexCurZoom].m_fHorizontalSpeed, -m_aZooms[m_iIndexCurZoom].m_fHorizontalSpeed, m_aZooms[m_iIndexCurZoom].m_fHorizontalSpeed);
                m_fWtdVerticalSpeed = Mathf.Clamp(m_v2fMouseDelta.y * m_aZooms[m_iIndexCurZoom].m_fVerticalSpeed, -m_aZooms[m_iIndexCurZoom].m_fVerticalSpeed, m_aZooms[m_iIndexCurZoom].m_fVerticalSpeed);
            }
        }
        else
        {
            bCheckInput = true;
        }

        return bCheckInput;
    }

    /// <summary>
    /// Sets targets only: cameraMove eases the current speeds toward them over the following
    /// frames.
    /// </summary>
    public void setMovement(float _fHorizontalSpeed, float _fVerticalSpeed)
    {
        m_fWtdHorizontalSpeed = _fHorizontalSpeed;
        m_fWtdVerticalSpeed = _fVerticalSpeed;     
    }

    /// <summary>
    /// Rotates with this frame's speeds first, then eases them. Mathf.Lerp clamps its factor to 1,
    /// so with damping 0.1, a current speed of 0 and a wanted speed of 5, the next speed is 0.5.
    /// </summary>
    void cameraMove()
    {
        rotateAroundPivot();
        m_fCurHorizontalSpeed = Mathf.Lerp(m_fCurHorizontalSpeed, m_fWtdHorizontalSpeed, m_aZooms[m_iIndexCurZoom].m_fDamping + m_fHClampDamping);
        m_fCurVerticalSpeed = Mathf.Lerp(m_fCurVerticalSpeed, m_fWtdVerticalSpeed, m_aZooms[m_iIndexCurZoom].m_fDamping + m_fVClampDamping);
    }

    void rotateAroundPivot()
    {
        rotateAround(m_trsCameraPivot.position);
    }

    /// <summary>
    /// When a clamp applies and the next step would cross the bound in the pushed direction, the
    /// wanted speed is zeroed and the clamp damping grows, so the current speed decays faster. The
    /// current speed is still applied this frame. For example, with a bound of 90, a rotation of 88
    /// and a speed of 3, the check finds 91 &gt; 90 and adds 3 / speed · 0.2 to the damping.
    /// </summary>
    void rotateAround(Vector3 _v3fPivot)
    {
        // Horizontal Clamp
        if (m_aZooms[m_iIndexCurZoom].mustHClamp() == true)
        {            
            // Horizontal damping is zeroed before the test, so it is recomputed each frame. The
            // vertical branch has no such reset and adds up over clamped frames.
            m_fHClampDamping = 0.0f;

            if ((m_fWtdHorizontalSpeed <= 0.0f && (m_fCurHorizontalRotation + m_fCurHorizontalSpeed) < m_aZooms[m_iIndexCurZoom].m_v2fHorizontalClamp.x) ||
                (m_fWtdHorizontalSpeed >= 0.0f && (m_fCurHorizontalRotation + m_fCurHorizontalSpeed) > m_aZooms[m_iIndexCurZoom].m_v2fHorizontalClamp.y))
            {
                m_fHClampDamping += Mathf.Abs(m_fCurHorizontalSpeed) / m_aZooms[m_iIndexCurZoom].m_fHorizontalSpeed * 0.2f;
                m_fWtdHorizontalSpeed = 0.0f;
            }
            else
            {
                m_fHClampDamping = 0.0f;
            }

            m_fCurHorizontalRotation += m_fCurHorizontalSpeed;
        }

        transform.RotateAround(_v3fPivot, Vector3.up, m_fCurHorizontalSpeed);


        // Vertical Clamp
        if (m_aZooms[m_iIndexCurZoom].mustVClamp() == true)
        {
            if ((m_fWtdVerticalSpeed <= 0.0f && (m_fCurVerticalRotation + m_fCurVerticalSpeed < m_aZooms[m_iIndexCurZoom].m_v2fVerticalClamp.x)) || 
                (m_fWtdVerticalSpeed >= 0.0f && (m_fCurVerticalRotation + m_fCurVerticalSpeed > m_aZooms[m_iIndexCurZoom].m_v2fVerticalClamp.y)))
            {
                m_fVClampDamping += Mathf.Abs(m_fCurVerticalSpeed) / m_aZooms[m_iIndexCurZoom].m_fVerticalSpeed * 0.2f;
                m_fWtdVerticalSpeed = 0.0f;
            }
            else
            {
                m_fVClampDamping = 0.0f;
            }

            m_fCurVerticalRotation += m_fCurVerticalSpeed;
        }
        // Tilts around the camera's own right axis, so the vertical orbit follows the current
        // horizontal bearing.
        transform.RotateAround(_v3fPivot, transform.right, m_fCurVerticalSpeed);

        // Do not clamp in Z rotation.
        lookAtPivot(true);
    }

    /// <summary>
    /// Keeps lean within 0 and m_fLeanMaxValue.
    /// </summary>
    void clampLeaning()
    {
        if (m_fLeanValue > m_fLeanMaxValue)
        {
            m_fLeanValue = m_fLeanMaxValue;
        }
        else if (m_fLeanValue < 0)
        {
            m_fLeanValue = 0.0f;
        }
    }

    /// <summary>
    /// At full lean, vertical movement is dropped. A downward move is cut short at the minimum
    /// height: with y = 25, a minimum of 20 and a move of -8, Max(-5, -8) gives -5 and the camera
    /// ends at 20.
    /// </summary>
    void clampCameraHeight(Vector3 _v3fMovement)
    {
        float fHeight = transform.position.y;

        if (m_fLeanValue >= m_fLeanMaxValue)
        {
            _v3fMovement.y = 0.0f;
        }
        else if (_v3fMovement.y < 0.0f)
        {
            _v3fMovement.y = Mathf.Max(m_fMinHeight - fHeight, _v3fMovement.y);
        }

        transform.position += _v3fMovement;
    }

    /// <summary>
    /// Places the camera on the line from the point through its current position, at the zoom
    /// distance plus lean.
    /// </summary>
    void keepCameraAway(Vector3 _v3fToKeepAwayFrom)
    {
        Vector3 v3fDirection = transform.position - _v3fToKeepAwayFrom;
        v3fDirection.Normalize();

        transform.position = _v3fToKeepAwayFrom + (v3fDirection * (m_aZooms[m_iIndexCurZoom].m_fZoomDistance + m_fLeanValue));
    }

    /// <summary>
    /// Compares squared distances to point A of each of the four building segments and returns the
    /// nearest A. The value -1 marks that no distance has been recorded yet.
    /// </summary>
    Vector3 getClosestCorner(Vector3 _v3fPoint)
    {
        float fShortestSqrDist = -1.0f;
        float fCurSqrDist = -1.0f;
        Vector3 v3fClosestCorner = Vector3.zero;

        for (int i = 0; i < m_iNumCorners; i++)
        {
            fCurSqrDist = (_v3fPoint - m_asegBuildingSegments[i].getA()).sqrMagnitude;

            if (fShortestSqrDist == -1.0f || fShortestSqrDist > fCurSqrDist)
            {
                fShortestSqrDist = fCurSqrDist;
                v3fClosestCorner = m_asegBuildingSegments[i].getA();
            }
        }

        return v3fClosestCorner;
    }

    void lookAtPivot(bool _bImmediate = false)
    {
        lookAt(m_trsCameraPivot.position, _bImmediate);
    }

    /// <summary>
    /// An animated look-at tweens the shared target object from CustomTools and leaves the camera
    /// rotation alone. An immediate look-at sets the camera rotation directly.
    /// </summary>
    void lookAt(Vector3 _v3fLookAt, bool _bImmediate = false)
    {
        if (_bImmediate == false)
        {
            iTween.StopByName("itwLookAt");
            iTween.MoveTo(CustomTools.getITweenLookAt(), iTween.Hash("name", "itwLookAt",
                                                                    "position", _v3fLookAt,
                                                                    "easeType", "easeInOutSine",
                                                                    "time", m_aZooms[m_iIndexCurZoom].m_fTransitionTime));
        }
        else
        {
            transform.rotation = Quaternion.LookRotation(_v3fLookAt - transform.position);
        }
    }

    /// <summary>
    /// Returns the blended look-at point during a transition, and the pivot otherwise.
    /// </summary>
    public static Vector3 getLookAtPosition()
    {
        return m_singleton.m_bCamMoving == true ? m_v3fProjectedCam : m_trsCameraPivot.position;
    }

    public static Vector2 getMouseDelta()
    {
        return m_v2fMouseDelta;
    }

    /// <summary>
    /// Runs before the first setZoom so a saved zoom becomes the initial zoom and the saved
    /// position sets the starting bearing.
    /// </summary>
    void loadCamera()
    {
        if (m_bIsSaved == true)
        {
            m_eInitZoom = m_eSavedZoomValue;
            transform.position = m_v3fSavedCamPos;
        }
    }
    
    /// <summary>
    /// Restores the saved height, lean and vertical rotation after setZoom has reset them. The
    /// look-at height is the saved height capped at m_fBuildingHeight. Clearing m_bIsSaved makes
    /// the restore happen only once.
    /// </summary>
    void loadCameraOrientation()
    {
        if (m_bIsSaved == true)
        {
            Vector3 v3fPos = transform.position;
            v3fPos.y = m_v3fSavedCamPos.y;
            transform.position = v3fPos;

            m_v3fProjectedCam.y = m_v3fProjectionToGo.y = m_v3fSavedCamPos.y <= m_fBuildingHeight ? m_v3fSavedCamPos.y : m_fBuildingHeight;

            m_fLeanValue = m_fSavedLeanValue;
            m_fCurVerticalRotation = m_fSavedCurVerticalRotation;
            m_bIsSaved = false;
        }
    }

    /// <summary>
    /// Captures zoom, position, vertical rotation and lean in statics, so they survive until the
    /// next onStart reads them.
    /// </summary>
    public void saveCamera()
    {
        m_bIsSaved = true;

        m_eSavedZoomValue = m_eCurZoom;
        m_v3fSavedCamPos = transform.position;
        m_fSavedCurVerticalRotation = m_fCurVerticalRotation;
        m_fSavedLeanValue = m_fLeanValue;
    }


    public bool isCameraMoving()
    {
        return m_bCamMoving;
    }

    public bool isMoving()
    {
        return m_bCamMoving;
    }
}
