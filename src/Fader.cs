/*
 * Covers the screen with a texture whose alpha Update ramps linearly over m_fTimeFading seconds,
 * and OnGUI draws it tinted by that alpha. fadeToBlack and fadeToLight both go through
 * startFading, which picks up from the current alpha instead of restarting, so a fade can be
 * reversed midway. When a fade to black ends, the texture stays drawn; when a fade to light ends,
 * drawing stops. setFading jumps straight to either end without animating.
 */
using UnityEngine;

public class Fader : MonoBehaviour 
{
    public Texture      m_texFader      = null;
    /// <summary>
    /// Persistent duration: startFading replaces it whenever it is given a time other than -1, and
    /// later fades keep the new value.
    /// </summary>
    public float        m_fTimeFading   = 5.0f;     // in seconds


    private bool        m_bIsFading         = false;
    /// <summary>
    /// True means alpha rises toward 1 (to black); false means it falls toward 0.
    /// </summary>
    private bool        m_bDirFading        = true;
    private bool        m_bDisplayFader     = false;

    private Color       m_colAlphaFader = Color.white;
    private float       m_fTimerFading  = 0.0f;

    private float       m_fCurrentAlphaRatio = 0.0f;
    private Color       m_colPreviousColor;
	//--------------------------------------------------------------------------
	// Monobehaviour
	void Start () 
	{
        if(m_texFader != null)
        {
            m_colAlphaFader.a = 0.0f;
        }
        else
        {
            Debug.LogError("Fader (Start) : No fading texture assigned.");
        }
	}
	
	//--------------------------------------------------------------------------
	// Monobehaviour
	void Update () 
	{
        if(m_bIsFading == true)
        {
            // The timer is a position on a 0 to m_fTimeFading scale measured in the current fade
            // direction, not an absolute alpha.
            m_fTimerFading += Time.deltaTime;

            if(m_fTimerFading < m_fTimeFading)
            {
                // With a 5 s duration and the timer at 2, the ratio is 0.4: alpha is 0.4 when
                // fading to black and 0.6 when fading to light.
                m_fCurrentAlphaRatio = m_fTimerFading / m_fTimeFading;

                if(m_bDirFading == true)
                {
                    m_colAlphaFader.a = m_fCurrentAlphaRatio;
                }
                else
                {
                    m_colAlphaFader.a = 1.0f - m_fCurrentAlphaRatio;
                }
            }
            else
            {
                m_fTimerFading      = 0.0f;
                m_bIsFading         = false;

                // The end alpha is snapped exactly, because the last frame's ratio may fall short
                // of 1.
                m_bDisplayFader     = m_bDirFading;
                m_colAlphaFader.a   = m_bDirFading ? 1.0f : 0.0f;
            }
        }
	}

    //--------------------------------------------------------------------------
    // Old school ugly GUI
    private void OnGUI()
    {
        if(m_bDisplayFader == true && m_texFader != null)
        {
            // Save between color
            m_colPreviousColor  = GUI.color;
            // GUI.color tints everything drawn afterwards, so it is saved above and restored after
            // drawing to leave other OnGUI code unaffected.
            GUI.color           = m_colAlphaFader;

            GUI.DrawTexture(new Rect(0.0f, 0.0f, Screen.width, Screen.height), m_texFader);

            // Restore
            GUI.color = m_colPreviousColor;
        }    
    }

    //--------------------------------------------------------------------------
    //
    private void startFading(bool _bDirFading, float _fTimeFading = -1.0f)
    {
        m_bIsFading     = true;
        m_bDirFading    = _bDirFading;
        m_bDisplayFader = true;

        // -1 is the sentinel for keeping the current m_fTimeFading.
        if(_fTimeFading != -1.0f)
        {
            m_fTimeFading = _fTimeFading;
        }

        // Set timer in consequence : fading to black directly depends on alpha value
        // fading to light reversely depends on alpha value (0 - fTimeFading)
        if(m_bDirFading == true)
        {
            // Example: if the current alpha is 0.3 and the duration is 5, a fade to black starts
            // the timer at 1.5 (3.5 s left), and a fade to light starts it at 3.5 (1.5 s left).
            m_fTimerFading = m_fTimeFading * m_colAlphaFader.a;
        }
        else
        {
            m_fTimerFading = m_fTimeFading * (1.0f - m_colAlphaFader.a);
        }
    }

    //--------------------------------------------------------------------------
    //
    public void fadeToBlack(float _fTimeFading = -1.0f)
    {
        startFading(true, _fTimeFading);
    }

    //--------------------------------------------------------------------------
    //
	public void fadeToLight(float _fTimeFading = -1.0f)
    {
        startFading(false, _fTimeFading);
    }

    //--------------------------------------------------------------------------
    // Set the fader instantly to black or light
    public void setFading(bool _bDirFading)
    {
        // The display flag is not touched here, so after a jump the texture is shown only if
        // displayFader or an earlier fade turned it on.
        m_bIsFading         = false;
        m_bDirFading        = _bDirFading;
        m_colAlphaFader.a   = m_bDirFading ? 1.0f : 0.0f;
    }

    public bool isFading()
    {
        return m_bIsFading;
    }

    //--------------------------------------------------------------------------
    //
    public void displayFader(bool _bDisplay)
    {
        m_bDisplayFader = _bDisplay;
    }
}
