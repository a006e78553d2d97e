/*
 * Drives one bird as a three-state machine: wandering in a flight area, flying to a claimed
 * anchor, and idling on it. Update dispatches on the current task each frame. Wander claims an
 * anchor through AeroSimulator from time to time and switches to GOTO_ANCHOR. goToAnchor calls
 * land on arrival, and idle later releases the anchor and returns to WANDER. setFlightArea keeps a
 * copy of the area's bounds. Start fixes the speeds and the squared runaway distance, then runs a
 * warm-up series of Update calls.
 */
using UnityEngine;

public enum BIRD_TASK
{ 
    WANDER = 0,
    GOTO_ANCHOR = 1,
    IDLE = 2
}

public class ASBird : MonoBehaviour
{
    // Private
    private BIRD_TASK       m_eCurTask = BIRD_TASK.WANDER;

    // Gameobjects
    private AeroSimulator       m_scrASManager;
    private GameObject          m_goDestinationAnchor;
    private GameObject          m_goFlightArea;
    private GameObject          m_goPlayerCam;

    // Floats
    public float        m_fMoveSpeed;
    public float        m_fRunawayDistance = 7.0f;
    public float        m_fSpawnWeight = 1.0f;
    private float       m_fRotationSpeed;
    
    public float        m_fIdleMinTime = 5.0f;
    public float        m_fIdleMaxTime = 15f;
    private float       m_fIdleTime;
    private float       m_fIdleTimeTarget;

    public float        m_fWanderMinTime = 5.0f;
    public float        m_fWanderMaxTime = 15f;
    private float       m_fWanderTimer;
    private float       m_fWanderTimeTarget;

    // Booleans
    private bool        m_bIsReturningToCenter;

    // Vector3
    private Vector3     m_v3fGoToCenterRandomPos;

    // Sounds
    public float        m_fTakeOffSoundProbability = 0.1f;
    public float        m_fLandSoundProbability = 0.1f;
    public float        m_fSingSoundProbability = 0.01f;

    // AudioClip
    public AudioClip[]   m_aacSounds = new AudioClip[3];

    // Animation
    public AnimationClip[] m_aancAnimations = new AnimationClip[2];

    // Structures
    private FLIGHT_AREA_DATAS   m_sttCurFlightAreaDatas;

    void Start ()
    {
        // The main camera stands for the player's position in the runaway check in idle.
        m_goPlayerCam = Camera.main.gameObject;

        // Initializations      : Core
        m_fRunawayDistance *= m_fRunawayDistance;

        // Initializations      : Navigation
        setFlightArea(m_goFlightArea);

        // Initializations      : Speed
        if (m_fMoveSpeed < 0.01f)
        {
            // A speed left below 0.01 gets a random value in [2, 3).
            m_fMoveSpeed = Random.value + 2.0f;
        }
        // Turn rate, in radians per second, grows with move speed. For example, speed 2.5 and a
        // random 0.2 give 0.8 * 2.5 * 2 = 4.
        m_fRotationSpeed = (Random.value + 0.6f) * m_fMoveSpeed * 2.0f;

        // Initializations      : Transform
        this.transform.eulerAngles = new Vector3( 0.0f, Random.value * 360.0f, 0.0f );

        // Initializations      : Animation
        if (m_eCurTask == BIRD_TASK.WANDER)
        {
            // Animation clip 1 is the flight clip and clip 0 the landed clip. A bird that land()
            // has already set to IDLE keeps its landed clip.
            GetComponent<Animation>().clip = m_aancAnimations[1];
            GetComponent<Animation>().Play();
        }

        // Initializations      : Idle
        m_fIdleTime = 0.0f;
        // Idle time is drawn evenly between min and max. With the defaults and a random 0.5, that
        // is 5 + 0.5 * 10 = 10 seconds.
        m_fIdleTimeTarget = m_fIdleMinTime + Random.value * (m_fIdleMaxTime - m_fIdleMinTime);

        // Initializations      : Wander
        m_fWanderTimer = 0.0f;
        m_fWanderTimeTarget = m_fWanderMinTime + Random.value * (m_fWanderMaxTime - m_fWanderMinTime);
        m_bIsReturningToCenter = false;

        // Warm up birds to begin flying
        float fNumExecWeNeedToReachWarmTime = AeroSimulator.m_singleton.m_fWarmTime / (Time.deltaTime + 0.01f);
        // The warm-up calls Update again and again using this frame's deltaTime, and the 0.01
        // prevents division by zero. With a warm time of 2 and deltaTime 0.02, the ratio is 2 /
        // 0.03 ≈ 66.7, so the loop runs 67 times.
        for (int iExec = 0; iExec < fNumExecWeNeedToReachWarmTime; ++iExec)
        {
            Update();
        }
    }

    void Update ()
    {
	    // Any other value falls through to idle.
	    switch (m_eCurTask)
        {
            case BIRD_TASK.WANDER:
                wander();
                break;

            case BIRD_TASK.GOTO_ANCHOR:
                goToAnchor();
                break;

            case BIRD_TASK.IDLE:
            default:
                idle();
                break;
        }
    }

    /// <summary>
    /// This only stores the target. It neither claims the anchor nor changes the task; ASAnchor
    /// claims the anchor before calling this.
    /// </summary>
    public void setDestinationAnchor( GameObject _goNewDestinationAnchor)
    {
        m_goDestinationAnchor = _goNewDestinationAnchor;
    }

    /// <summary>
    /// Moves along local z at move speed plus a pitch term in [-1, 1]. eulerAngles.x is folded
    /// around 0, so 30 gives (120 % 180 - 90) / 90 = 0.33 and 330 gives (420 % 180 - 90) / 90 =
    /// -0.33. One pitch direction speeds the bird up and the other slows it down.
    /// </summary>
    private void applyGravity()
    {
        // Transform angle from [0;360] to [-90;90]
        float fGravityK = ((this.transform.eulerAngles.x + 90.0f) % 180.0f - 90.0f) / 90.0f;
        this.transform.Translate(0.0f, 0.0f, (m_fMoveSpeed + fGravityK) * Time.deltaTime);
    }

    private void wander()
    {
        // Base timer : test for anchor
        m_fWanderTimer += Time.deltaTime;

        // When the wander period ends, a new period is drawn and the nearest free anchor is
        // claimed. If none is free or allowed, the bird keeps wandering.
        if (m_fWanderTimer > m_fWanderTimeTarget)
        {
            m_fWanderTimer = 0.0f;
            m_fWanderTimeTarget = m_fWanderMinTime + Random.value * (m_fWanderMaxTime - m_fWanderMinTime);
            
            // Claim random available anchors
            GameObject goNewDestinationAnchor = AeroSimulator.claimNearestAvailableAnchor( this.transform.position );
            if (goNewDestinationAnchor != null)
            {
                m_goDestinationAnchor = goNewDestinationAnchor;
                m_eCurTask = BIRD_TASK.GOTO_ANCHOR;
            }
        }


        // Go to center
        bool bIsOutsideFlightArea = false;

        // Height
        if (   this.transform.position.y < m_sttCurFlightAreaDatas.m_fMinY
            || this.transform.position.y > m_sttCurFlightAreaDatas.m_fMaxY)
        {
            bIsOutsideFlightArea = true;
        }
        // Sqr magnitude
        else
        {
            // Dropping y makes the area a vertical cylinder, and comparing squared values avoids a
            // square root.
            Vector3 v3fPlanarBirdPos = new Vector3( this.transform.position.x, 0.0f, this.transform.position.z );
            Vector3 v3fPlanarAreaPos = new Vector3( m_goFlightArea.transform.position.x, 0.0f, m_goFlightArea.transform.position.z );
            if ( (v3fPlanarAreaPos - v3fPlanarBirdPos).sqrMagnitude > m_sttCurFlightAreaDatas.m_fSqrRadius)
            {
                bIsOutsideFlightArea = true;
            }
        }

        // Outside the area, the bird steers toward a random point around the area center, within
        // half the radius across and half the height up or down; a radius of 3 gives an x offset
        // in [-1.5, 1.5). It keeps that point until it comes within about 0.63 units (0.4
        // squared). Inside the area there is no steering, so the heading stays fixed.
        if (bIsOutsideFlightArea)
        {
            // Set new random position
            if ( !m_bIsReturningToCenter)
            {
                m_v3fGoToCenterRandomPos = m_goFlightArea.transform.position;
                m_v3fGoToCenterRandomPos.x += (Random.value - 0.5f) * m_sttCurFlightAreaDatas.m_fRadius;
                m_v3fGoToCenterRandomPos.y += (Random.value - 0.5f) * m_sttCurFlightAreaDatas.m_fHeight;
                m_v3fGoToCenterRandomPos.z += (Random.value - 0.5f) * m_sttCurFlightAreaDatas.m_fRadius;

                m_bIsReturningToCenter = true;
            }
            // Check if we reach it
            else if ((m_v3fGoToCenterRandomPos - this.transform.position).sqrMagnitude < 0.4f)
            {
                m_bIsReturningToCenter = false;
            }

            setLookAtSmooth(m_v3fGoToCenterRandomPos);
        }

        // Sing
        if (   ! GetComponent<AudioSource>().isPlaying
            && Random.value < m_fSingSoundProbability)
        {
            // The song, sound clip 2, starts only when nothing is playing, so it never cuts off a
            // take-off or landing sound.
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = m_aacSounds[2];
            GetComponent<AudioSource>().Play();
        }

        // Apply gravity
        applyGravity();
    }

    private void goToAnchor()
    {
        if (m_goDestinationAnchor != null)
        {
            setLookAtSmooth(m_goDestinationAnchor.transform.position);
            applyGravity();

            // Arrival means within about 0.07 units, since 0.005 is compared against the squared
            // distance.
            if ((this.transform.position - m_goDestinationAnchor.transform.position).sqrMagnitude < 0.005f)
            {
                land();
            }
        }
    }

    private void idle()
    {
        // Start squared m_fRunawayDistance, so it is compared with this squared distance directly;
        // the default 7 becomes 49.
        float fSqrDistToPlayer = (this.transform.position - m_goPlayerCam.transform.position).sqrMagnitude;

        m_fIdleTime += Time.deltaTime;

        // Wander back
        if (   m_fIdleTime > m_fIdleTimeTarget
            || fSqrDistToPlayer < m_fRunawayDistance)
        {
            // Leaving idle draws a new idle duration, shows the wing renderers that land hid, and
            // switches back to the flight clip.
            m_eCurTask = BIRD_TASK.WANDER;
            
            // Idle init
            m_fIdleTime = 0.0f;
            m_fIdleTimeTarget = m_fIdleMinTime + Random.value * (m_fIdleMaxTime - m_fIdleMinTime);

            // To wander animation
            this.transform.Find("Bird_Aile_L").GetComponent<Renderer>().enabled = true;
            this.transform.Find("Bird_Aile_R").GetComponent<Renderer>().enabled = true;

            GetComponent<Animation>().Stop();
            GetComponent<Animation>().clip = m_aancAnimations[1];
            GetComponent<Animation>().Play();
            
            // Release current anchor
            if (m_goDestinationAnchor != null)
            {
                // The anchor goes back into the available pool, and the bird takes on the anchor's
                // linked flight area. Sound clip 0 is the take-off sound.
                AeroSimulator.releaseAnchor( m_goDestinationAnchor );

                setFlightArea( m_goDestinationAnchor.GetComponent<ASAnchor>().m_goLinkedFlightArea );

                if (Random.value < m_fTakeOffSoundProbability)
                {
                    GetComponent<AudioSource>().Stop();
                    GetComponent<AudioSource>().clip = m_aacSounds[0];
                    GetComponent<AudioSource>().Play();
                }
            }
        }
    }

    /// <summary>
    /// Public so that ASAnchor can seat a spawned bird. It clears pitch and roll but keeps yaw,
    /// hides both wing renderers, plays the landed clip, and sometimes plays landing sound clip 1.
    /// </summary>
    public void land()
    {
        m_eCurTask = BIRD_TASK.IDLE;
        this.transform.eulerAngles = new Vector3( 0.0f, this.transform.eulerAngles.y, 0.0f);

        // To idle animation
        this.transform.Find("Bird_Aile_L").GetComponent<Renderer>().enabled = false;
        this.transform.Find("Bird_Aile_R").GetComponent<Renderer>().enabled = false;
        GetComponent<Animation>().Stop();
        GetComponent<Animation>().clip = m_aancAnimations[0];
        GetComponent<Animation>().Play();

        if (Random.value < m_fLandSoundProbability)
        {
            GetComponent<AudioSource>().Stop();
            GetComponent<AudioSource>().clip = m_aacSounds[1];
            GetComponent<AudioSource>().Play();
        }
    }

    /// <summary>
    /// A null argument picks the nearest flight area. The data struct is copied, so later changes
    /// to the area's fields are not seen until this runs again.
    /// </summary>
    public void setFlightArea( GameObject _goFlightArea = null)
    {
        // Take nearest
        if (_goFlightArea == null)
        {
            _goFlightArea = AeroSimulator.getNearestFlightArea( this.transform.position);
        }

        m_goFlightArea = _goFlightArea;
        m_sttCurFlightAreaDatas = m_goFlightArea.GetComponent<ASFlightArea>().m_sttDatas;
    }

    /// <summary>
    /// Turns forward toward the target by at most m_fRotationSpeed * deltaTime radians per call.
    /// The zero magnitude delta keeps the vector's length, and LookRotation uses world up, so roll
    /// stays zero.
    /// </summary>
    private void setLookAtSmooth( Vector3 _v3fLookAt)
    {
        float fMaxDistanceDeltaRadians = m_fRotationSpeed * Time.deltaTime;
        Vector3 v3fLookToVector = _v3fLookAt - this.transform.position;
        Vector3 v3fNewForwardVector = Vector3.RotateTowards( transform.forward, v3fLookToVector, fMaxDistanceDeltaRadians, 0.0f);
        this.transform.rotation = Quaternion.LookRotation( v3fNewForwardVector);
    }
}
