/*
 * Watches for key, touch and mouse input and, when none arrives for a set delay, drives the camera
 * through a random series of zoom and orbit actions until input comes back. Start copies the
 * inspector settings into static fields and registers the first valid instance as the singleton.
 * Update then counts idle time and, once idle, picks a new action at a random interval. Each
 * action is applied through CameraMovements.m_singleton, either as a zoom change or as wanted
 * orbit speeds. isActive lets CameraMovements ignore drag input while idle mode runs.
 */
using UnityEngine;

public class CameraIdle : MonoBehaviour
{
    [Header("Lower time in seconds to set camera start moving after an idle time.")]
    public float m_fDelayIdle = 30.0f;
    [Header("Min / max delay in seconds between two idle actions at start.")]
    public Vector2 m_v2fDelaySwitch = new Vector2(05.00f, 08.00f);
    [Header("Min / max horizontal speed of camera movement/rotation.")]
    public Vector2 m_v2fSpeedHorizontal = new Vector2(00.05f, 00.10f);
    [Header("Min / max vertical speed of camera movement/rotation.")]
    public Vector2 m_v2fSpeedVertical = new Vector2(00.025f, 00.05f);

    [Header("Allow camera to randomly zoom or not.")]
    public bool m_bChangeZoom = true;

    [Header("Allow camera to go to zoom 1.")]
    public bool m_bUseZoom1 = true;
    [Header("Allow camera to go to zoom 2.")]
    public bool m_bUseZoom2 = true;
    [Header("Allow camera to go to zoom 3.")]
    public bool m_bUseZoom3 = true;

    [Header("Allow camera to move left and right.")]
    public bool m_bMoveHorizontaly = true;
    [Header("Allow camera to move up and down.")]
    public bool m_bMoveVerticaly = true;

    [Header("Allow same action to be repeated.")]
    public bool m_bCanRepeatAction = false;

    // Static
    private static bool m_bsChangeZoom = false;
    private static bool m_bsUseZoom1 = false;
    private static bool m_bsUseZoom2 = false;
    private static bool m_bsUseZoom3 = false;
    private static bool m_bsMoveHorizontaly = false;
    private static bool m_bsMoveVerticaly = false;
    private static bool m_bsCanRepeatAction = false;

    /// <summary>
    /// Static copies of the inspector values, filled by the singleton's Start, so the static
    /// helpers can read them without an instance.
    /// </summary>
    private static float m_fDelayBeforeIdle = 0.0f;
    private static Vector2 m_v2fSwitchDelay = Vector2.zero;
    private static Vector2 m_v2fHorizontalSpeed = Vector2.zero;
    private static Vector2 m_v2fVerticalSpeed = Vector2.zero;

    /// <summary>
    /// Switches Update between counting down to idle and cycling actions; CameraMovements reads it
    /// through isActive.
    /// </summary>
    private static bool m_bIsIdle = false;
    private static float m_fIdleTimer = 0.0f;
    private static float m_fIdleCurSwitchDelay = 0.0f;
    private static float m_fIdleSwitchTimer = 0.0f;
    /// <summary>
    /// Last action applied. isNewActionValid compares against it to forbid repeats, and input
    /// resets it to IDLE_NONE so the first action of a new idle period is never refused as a
    /// repeat.
    /// </summary>
    private static IDLE_MOVEMENT m_eCurMove = IDLE_MOVEMENT.IDLE_NONE;
    /// <summary>
    /// Mouse position from the previous frame; any difference from the current one counts as input.
    /// </summary>
    private static Vector3 m_v3fCurMousePos;

    private static CameraIdle m_singleton;

    void Start()
    {
        // A second instance logs an error and disables itself, so only one component ever writes
        // the shared statics.
        if (m_singleton == null)
        {
            // At least one kind of action must be allowed, or the random pick in setRandomAction
            // could never find a valid choice.
            if (m_bChangeZoom || m_bMoveHorizontaly || m_bMoveVerticaly)
            {
                // checkZoomValidity may disable the component and return false. In that case
                // nothing is initialised and m_singleton stays null.
                if (checkZoomValidity())
                {
                    // Statics outlive the component, so the runtime state is reset here before the
                    // first Update.
                    m_fIdleTimer = 0.0f;
                    m_bIsIdle = false;
                    m_fIdleSwitchTimer = 0.0f;
                    // Starting from zero means the first Update almost surely sees a different
                    // mouse position and treats it as input, restarting the idle count.
                    m_v3fCurMousePos = Vector3.zero;
                    m_eCurMove = IDLE_MOVEMENT.IDLE_NONE;
                    m_fDelayBeforeIdle = m_fDelayIdle;
                    m_v2fSwitchDelay = m_v2fDelaySwitch;
                    m_v2fHorizontalSpeed = m_v2fSpeedHorizontal;
                    m_v2fVerticalSpeed = m_v2fSpeedVertical;

                    m_bsChangeZoom = m_bChangeZoom;
                    m_bsUseZoom1 = m_bUseZoom1;
                    m_bsUseZoom2 = m_bUseZoom2;
                    m_bsUseZoom3 = m_bUseZoom3;

                    m_bsMoveHorizontaly = m_bMoveHorizontaly;
                    m_bsMoveVerticaly = m_bMoveVerticaly;

                    m_bsCanRepeatAction = m_bCanRepeatAction;

                    m_singleton = this;
                }
            }
            else
            {
                Debug.LogError("CameraIdle.cs (Start) on gameobject '" + gameObject.name + "' : No action (zoom or move) allowed. Script will be useless and therefore, disabled.");
                enabled = false;
            }
        }
        else
        {
            Debug.LogError("CameraIdle.cs (Start) on gameobject '" + gameObject.name + "' : An instance of this singleton already exists on gameobject '" + m_singleton.gameObject.name + "'.");
            enabled = false;
        }
    }

    /// <summary>
    /// Counts the enabled zoom levels when zooming is on. With zero or one level and no movement
    /// allowed, the script has nothing useful to do, so it disables itself and returns false. With
    /// movement allowed it only warns and returns true. For example, zoom on with only Zoom2 and
    /// horizontal moves on gives a warning and true.
    /// </summary>
    bool checkZoomValidity()
    {
        if (m_bChangeZoom == true)
        {
            int iCheck = 0;

            if (m_bUseZoom1 == true) iCheck++;
            if (m_bUseZoom2 == true) iCheck++;
            if (m_bUseZoom3 == true) iCheck++;

            if (iCheck <= 1)
            {
                if (m_bMoveHorizontaly == false && m_bMoveVerticaly == false)
                {
                    Debug.LogError("CameraIdle.cs (Start) on gameobject '" + gameObject.name + "' : Only zoom was allowed but zoom values are invalid. Script will be useless and therefore, disabled.");
                    enabled = false;
                    return false;
                }
                else
                    Debug.LogWarning("CameraIdle.cs (Start) on gameobject '" + gameObject.name + "' : You must allow at least two zoom for zoom change to work.");
            }
        }

        return true;
    }

    void Update()
    {
        // Any pressed key, any touch or any mouse movement ends idle mode and restarts the
        // countdown.
        if (Input.anyKeyDown == true || Input.touchCount > 0 || m_v3fCurMousePos != Input.mousePosition)
        {
            m_bIsIdle = false;
            m_fIdleTimer = 0.0f;
            m_eCurMove = IDLE_MOVEMENT.IDLE_NONE;
        }

        // Stored after the comparison so the next frame compares against this frame's position.
        m_v3fCurMousePos = Input.mousePosition;

        if (m_bIsIdle == false)
        {
            m_fIdleTimer += Time.deltaTime;

            // With the default 30 seconds, idle mode starts after 30 seconds of accumulated frame
            // time with no input.
            if (m_fIdleTimer >= m_fDelayBeforeIdle)
            {
                m_bIsIdle = true;
                // The first action is applied as soon as idle mode starts, and only then is the
                // delay until the next switch drawn.
                setRandomAction();
                resetSwitchDelay();
            }
        }
        else
        {
            m_fIdleSwitchTimer += Time.deltaTime;

            if (m_fIdleSwitchTimer > m_fIdleCurSwitchDelay)
            {
                setRandomAction();
                resetSwitchDelay();
            }
        }
    }

    /// <summary>
    /// Draws enum values until isNewActionValid accepts one. The int overload of Random.Range
    /// excludes its maximum, so the candidates run from IDLE_ZOOM_1 up to the member before
    /// MAX_IDLE.
    /// </summary>
    static void setRandomAction()
    {
        IDLE_MOVEMENT eChoice;

        do
        {
            eChoice = (IDLE_MOVEMENT)Random.Range((int)IDLE_MOVEMENT.IDLE_ZOOM_1, (int)IDLE_MOVEMENT.MAX_IDLE);
        }
        while (isNewActionValid(eChoice) == false);

        // Stored before it is applied, so the next draw can refuse to repeat it.
        m_eCurMove = eChoice;

        switch (m_eCurMove)
        {
            case IDLE_MOVEMENT.IDLE_ZOOM_1:
                CameraMovements.m_singleton.setZoom(ZOOM_VALUE.ZOOM1);
                break;

            case IDLE_MOVEMENT.IDLE_ZOOM_2:
                CameraMovements.m_singleton.setZoom(ZOOM_VALUE.ZOOM2);
                break;

            case IDLE_MOVEMENT.IDLE_ZOOM_3:
                CameraMovements.m_singleton.setZoom(ZOOM_VALUE.ZOOM3);
                break;

            // Left uses a positive horizontal speed and right a negative one; up is positive
            // vertical and down is negative.
            case IDLE_MOVEMENT.IDLE_MOVE_LEFT:
                    CameraMovements.m_singleton.setMovement(Random.Range(m_v2fHorizontalSpeed.x, m_v2fHorizontalSpeed.y), 0.0f);
                break;

            case IDLE_MOVEMENT.IDLE_MOVE_RIGHT:
                CameraMovements.m_singleton.setMovement(Random.Range(m_v2fHorizontalSpeed.x, m_v2fHorizontalSpeed.y) * -1.0f, 0.0f);
                break;

            case IDLE_MOVEMENT.IDLE_MOVE_UP:
                CameraMovements.m_singleton.setMovement(0.0f, Random.Range(m_v2fVerticalSpeed.x, m_v2fVerticalSpeed.y));
                break;

            case IDLE_MOVEMENT.IDLE_MOVE_DOWN:
                CameraMovements.m_singleton.setMovement(0.0f, Random.Range(m_v2fVerticalSpeed.x, m_v2fVerticalSpeed.y) * -1.0f);
                break;

            // Each diagonal draws its horizontal and vertical speeds separately, so the angle of
            // the path varies from one switch to the next.
            case IDLE_MOVEMENT.IDLE_MOVE_UP_RIGHT:
                CameraMovements.m_singleton.setMovement(Random.Range(m_v2fHorizontalSpeed.x, m_v2fHorizontalSpeed.y) * -1.0f, Random.Range(m_v2fVerticalSpeed.x, m_v2fVerticalSpeed.y));
                break;

            case IDLE_MOVEMENT.IDLE_MOVE_UP_LEFT:
                CameraMovements.m_singleton.setMovement(Random.Range(m_v2fHorizontalSpeed.x, m_v2fHorizontalSpeed.y), Random.Range(m_v2fVerticalSpeed.x, m_v2fVerticalSpeed.y));
                break;

            case IDLE_MOVEMENT.IDLE_MOVE_DOWN_RIGHT:
                CameraMovements.m_singleton.setMovement(Random.Range(m_v2fHorizontalSpeed.x, m_v2fHorizontalSpeed.y) * -1.0f, Random.Range(m_v2fVerticalSpeed.x, m_v2fVerticalSpeed.y) * -1.0f);
                break;

            case IDLE_MOVEMENT.IDLE_MOVE_DOWN_LEFT:
                CameraMovements.m_singleton.setMovement(Random.Range(m_v2fHorizontalSpeed.x, m_v2fHorizontalSpeed.y), Random.Range(m_v2fVerticalSpeed.x, m_v2fVerticalSpeed.y) * -1.0f);
                break;

            default:
                break;
        }
    }

    static void resetSwitchDelay()
    {
        // The float overload of Random.Range can return anything between x and y. Clearing the
        // timer here restarts the count in Update.
        m_fIdleCurSwitchDelay = Random.Range(m_v2fSwitchDelay.x, m_v2fSwitchDelay.y);
        m_fIdleSwitchTimer = 0.0f;
    }

    /// <summary>
    /// Refuses a repeat of the current action unless repeats are allowed. A zoom is valid only if
    /// zooming and that level are enabled and the camera is not already at that level, as read from
    /// CameraMovements.m_eCurZoom. Straight moves need their axis enabled, and diagonals need both
    /// axes.
    /// </summary>
    static bool isNewActionValid(IDLE_MOVEMENT _eChoice)
    {
        if (_eChoice != m_eCurMove || m_bsCanRepeatAction == true)
        {
            if (_eChoice == IDLE_MOVEMENT.IDLE_ZOOM_1 || _eChoice == IDLE_MOVEMENT.IDLE_ZOOM_2 || _eChoice == IDLE_MOVEMENT.IDLE_ZOOM_3)
            {
                if (m_bsChangeZoom == true)
                {
                    if (_eChoice == IDLE_MOVEMENT.IDLE_ZOOM_1 && m_bsUseZoom1 == true && CameraMovements.m_eCurZoom != ZOOM_VALUE.ZOOM1) return true;
                    if (_eChoice == IDLE_MOVEMENT.IDLE_ZOOM_2 && m_bsUseZoom2 == true && CameraMovements.m_eCurZoom != ZOOM_VALUE.ZOOM2) return true;

                    return (_eChoice == IDLE_MOVEMENT.IDLE_ZOOM_3 && m_bsUseZoom3 == true && CameraMovements.m_eCurZoom != ZOOM_VALUE.ZOOM3);
                }

                return false;
            }
            else if (_eChoice == IDLE_MOVEMENT.IDLE_MOVE_LEFT || _eChoice == IDLE_MOVEMENT.IDLE_MOVE_RIGHT)
            {
                return m_bsMoveHorizontaly;
            }
            else if (_eChoice == IDLE_MOVEMENT.IDLE_MOVE_UP || _eChoice == IDLE_MOVEMENT.IDLE_MOVE_DOWN)
            {
                return m_bsMoveVerticaly;
            }
            else
            {
                return  (m_bsMoveHorizontaly == true && m_bsMoveVerticaly == true);
            }
        }

        return false;
    }

    /// <summary>
    /// CameraMovements.getMovement reads this to skip mouse drag input while idle actions control
    /// the speeds.
    /// </summary>
    public static bool isActive()
    {
        return m_bIsIdle;
    }
}
