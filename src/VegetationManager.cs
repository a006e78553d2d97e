/*
 * Lets the user click vegetation planes to highlight one at a time, fading the plane's material
 * alpha between an inactive and an active value over m_fFadeDuration seconds. Update raycasts from
 * the main camera on a left click, hides every other zone at once, starts a fade on the hit plane
 * and tells GUIManager to show or hide the vegetation menu; while a fade runs, Update advances it
 * each frame and new clicks are ignored. Disable and Enable switch the whole feature off and on by
 * toggling the zones' MeshRenderers.
 */
using UnityEngine;

public class VegetationManager : MonoBehaviour
{

    public float m_fFadeDuration = 0.4f;
    public float m_fTargetedActiveAlpha = 1;
    public float m_fTargetedInactiveAlpha = 0.1f;

    private bool m_bIsFading;

    public GameObject[] m_arrVegetationsZones;
    private bool m_bEnabled;

    private float m_fFadeTime;
    private float m_fCurrentStartAlpha;
    private float m_fCurrentEndAlpha;

    /// <summary>
    /// The plane the current or last fade applies to; HideVegetationPlane does nothing while it is
    /// null.
    /// </summary>
    private GameObject m_goHitedObject;

    private Color m_colTargetColor;

    private RaycastHit m_rhLastHitInfo;

    void Start()
    {
        m_bIsFading = false;
        m_bEnabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Clicks are ignored while disabled, while a fade runs, and when no camera is tagged
        // MainCamera.
        if (Input.GetMouseButtonDown(0) && m_bEnabled && !m_bIsFading && Camera.main != null)
        {
            m_rhLastHitInfo = new RaycastHit();
            bool bHasHit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out m_rhLastHitInfo);
            // Only hits on objects with ClickableVegetation count; its GetVisible state decides
            // between showing and hiding.
            if (bHasHit && m_rhLastHitInfo.transform.GetComponent<ClickableVegetation>() != null)
            {
                if (!m_rhLastHitInfo.transform.GetComponent<ClickableVegetation>().GetVisible())
                {
                    for (int i = 0; i < m_arrVegetationsZones.Length; i++)
                    {
                        // Zones are matched to the hit object by name, so any zone with the same
                        // name as the hit plane is left alone.
                        if (m_arrVegetationsZones[i].name != m_rhLastHitInfo.transform.gameObject.name)
                        {
                            HideVegetationPlaneImmediatly(m_arrVegetationsZones[i]);
                        }
                    }

                    m_goHitedObject = m_rhLastHitInfo.transform.gameObject;
                    ShowVegetationPlane();
                }
                else
                {
                    HideVegetationPlane(m_fTargetedActiveAlpha, m_fTargetedInactiveAlpha);
                }
            }
        }

        if (m_bIsFading)
        {
            m_fFadeTime += Time.deltaTime;
            // Clamping to the duration makes the last step land exactly on the end alpha before
            // fading stops.
            if (m_fFadeTime >= m_fFadeDuration)
            {
                m_fFadeTime = m_fFadeDuration;
                m_bIsFading = false;
            }

            // Re-reads the colour every frame and changes only alpha; Renderer.material gives this
            // renderer its own material instance.
            m_colTargetColor = m_goHitedObject.GetComponent<Renderer>().material.color;
            // Linear blend: with start 0.1, end 1, duration 0.4 and 0.2 s elapsed, alpha is 1 ×
            // 0.5 + 0.1 × 0.5 = 0.55.
            m_colTargetColor.a = m_fCurrentEndAlpha * (m_fFadeTime / m_fFadeDuration) + m_fCurrentStartAlpha * (1 - (m_fFadeTime / m_fFadeDuration));
            m_goHitedObject.GetComponent<Renderer>().material.color = m_colTargetColor;
        }
    }

    public bool GetIsFading()
    {
        return m_bIsFading;
    }

    public void ShowVegetationPlane()
    {
        if (m_bEnabled)
        {
            m_goHitedObject.GetComponent<ClickableVegetation>().Show();
            m_bIsFading = true;
            m_fFadeTime = 0;
            // Fades from the inactive to the active alpha and passes the plane's GUI texture and
            // the fade duration to the menu.
            m_fCurrentStartAlpha = m_fTargetedInactiveAlpha;
            m_fCurrentEndAlpha = m_fTargetedActiveAlpha;
            GUIManager.ms_gumInstance.ShowVegetationMenu(m_goHitedObject.GetComponent<ClickableVegetation>().m_texTextureGUI, m_fFadeDuration);
        }
    }
    /// <summary>
    /// Callers choose both ends: a click fades from active to inactive, while Disable passes the
    /// inactive value twice so the alpha is held there.
    /// </summary>
    public void HideVegetationPlane(float _fCurrentAlpha, float _fEndAlpha)
    {
        if (m_goHitedObject != null)
        {
            m_goHitedObject.GetComponent<ClickableVegetation>().Hide();
            m_bIsFading = true;
            m_fFadeTime = 0;
            m_fCurrentStartAlpha = _fCurrentAlpha;
            m_fCurrentEndAlpha = _fEndAlpha;
            GUIManager.ms_gumInstance.HideVegetationMenu();
        }
    }

    public void HideVegetationPlane()
    {
        HideVegetationPlane(m_fTargetedActiveAlpha, m_fTargetedInactiveAlpha);
    }

    /// <summary>
    /// Sets the inactive alpha with no fade and leaves the GUI menu and m_goHitedObject unchanged.
    /// </summary>
    public void HideVegetationPlaneImmediatly(GameObject _goPlane)
    {
        _goPlane.GetComponent<ClickableVegetation>().Hide();
        m_colTargetColor = _goPlane.GetComponent<Renderer>().material.color;
        m_colTargetColor.a = m_fTargetedInactiveAlpha;
        _goPlane.GetComponent<Renderer>().material.color = m_colTargetColor;
    }

    public void Disable()
    {
        m_bEnabled = false;
        // m_bEnabled is already false here, which also stops ShowVegetationPlane from running
        // until Enable.
        HideVegetationPlane(m_fTargetedInactiveAlpha, m_fTargetedInactiveAlpha);
        for (int i = 0; i < m_arrVegetationsZones.Length; i++)
        {
            m_arrVegetationsZones[i].GetComponent<MeshRenderer>().enabled = false;
        }
    }

    public void Enable()
    {
        // Only the renderers come back; alpha and ClickableVegetation states stay as Disable left
        // them.
        m_bEnabled = true;
        for (int i = 0; i < m_arrVegetationsZones.Length; i++)
        {
            m_arrVegetationsZones[i].GetComponent<MeshRenderer>().enabled = true;
        }
    }
}
