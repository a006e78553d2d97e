/*
 * Clickable panel that toggles one LayerManager group, named by m_sLayerId, and scales a child
 * colour rectangle along with it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class PanelAppartScript : MonoBehaviour, IPointerClickHandler
{
    public string m_sLayerId;

    private bool m_bIsVisible;

    private RectTransform m_rtColorRect;

    // Use this for initialization
    void Start()
    {
        m_bIsVisible = false;
        // Needs a child named "ColorRect" holding an Image; its RectTransform is what the scale
        // tweens animate.
        m_rtColorRect = transform.Find("ColorRect").GetComponent<Image>().GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are ignored while GUIManager disables clicking, and the visible flag then keeps
        // its value.
        if (GUIManager.ms_gumInstance.IsClickEnabled())
        {
            if (m_bIsVisible)
            {
                LayerManager.hideLayers(m_sLayerId);
                GUIAnimator.ScaleTo(m_rtColorRect, 0.0f, 1.0f, 0.0f, 0.3f, AnimationEasing.linear, null, null);
            }
            else
            {
                // ResetAllPanelAppart runs before this panel's layers are shown.
                GUIManager.ms_gumInstance.ResetAllPanelAppart();
                LayerManager.showLayers(m_sLayerId);
                GUIAnimator.ScaleTo(m_rtColorRect, -6.66f, 1.0f, 0.0f, 0.3f, AnimationEasing.linear, null, null);
            }
            m_bIsVisible = !m_bIsVisible;
        }
    }

    /// <summary>
    /// Hides and shrinks only when visible, so calling it on a closed panel does nothing.
    /// </summary>
    public void Reset()
    {
        if (m_bIsVisible)
        {
            LayerManager.hideLayers(m_sLayerId);
            GUIAnimator.ScaleTo(m_rtColorRect, 0.0f, 1.0f, 0.0f, 0.3f, AnimationEasing.linear, null, null);
            m_bIsVisible = false;
        }
    }
}
