/*
 * A zoom button that reacts to pointer events. Hovering grows it slightly and leaving shrinks it
 * back. A click, when allowed, tells GUIManager, sets the camera zoom and plays a two-stage
 * animation. The shared flag m_bIsAnimating runs from the click until the AnimFinished callback,
 * and while it is set the hover handlers skip their scale tweens. m_bIsMouseOver is tracked all
 * the time, so the callback can restore the hover scale once the animation ends.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Set on a valid click and cleared only by AnimFinished, so the hover scale tweens cannot
    /// compete with the click animation.
    /// </summary>
    public bool m_bIsAnimating;
    /// <summary>
    /// Updated even during the click animation, because AnimFinished reads it to decide whether to
    /// reapply the hover state.
    /// </summary>
    public bool m_bIsMouseOver;

    /// <summary>
    /// The zoom level this button selects; OnPointerClick also uses it as an index into
    /// CameraMovements.m_singleton.m_aZooms.
    /// </summary>
    public ZOOM_VALUE m_eNumZoom;

    public string m_sID;

    // Use this for initialization
    void Start ()
    {
        m_bIsAnimating      = false;
        m_bIsMouseOver      = false;
    }
	
	// Update is called once per frame
	void Update ()
    {

    }

    //---------------------------------------------------------------
    //
    public void OnPointerEnter(PointerEventData eventData)
    {
        m_bIsMouseOver = true;

        // The GUIManager notification below still runs while animating; only the scale tween is
        // skipped.
        if(m_bIsAnimating == false)
        {
            RectTransform rtrsButton = GetComponent<RectTransform>();

            GUIAnimator.ScaleTo(rtrsButton, 1.1f, 1.1f, 0.05f, 0.2f);
        }

        // Inform the GUI that the mouse is over ui object
        GUIManager.setMouseOverZoomBtn(true);
    }

    //---------------------------------------------------------------
    //
    public void OnPointerExit(PointerEventData eventData)
    {
        m_bIsMouseOver = false;

        if(m_bIsAnimating == false)
        {
            RectTransform rtrsButton = GetComponent<RectTransform>();

            GUIAnimator.ScaleTo(rtrsButton, 1.0f, 1.0f, 0.0f, 0.2f);
        }

        GUIManager.setMouseOverZoomBtn(false);
    }

    //---------------------------------------------------------------
    //
    public void OnPointerClick(PointerEventData eventData)
    {
        // Testing clickable state and if camera is in the way to a new/current zoom
        GUIManager gumInstance = GUIManager.ms_gumInstance;
        // All three tests must pass: clicks are enabled, the target zoom differs from the current
        // one, and the camera is not already moving. Clicking the button of the zoom already shown
        // does nothing.
        if(gumInstance.IsClickEnabled() == true && CameraMovements.m_eCurZoom != m_eNumZoom && CameraMovements.m_singleton.m_bCamMoving == false)
        {
            gumInstance.ZoomButtonClicked(m_sID);
            // Set before AnimateButton so that pointer events arriving during the animation no
            // longer trigger the hover scale.
            m_bIsAnimating          = true;

            CameraMovements.m_singleton.setZoom(m_eNumZoom);
            gumInstance.HidePOIMenu();

            AnimateButton();

            // Zoom levels that do not display layers also get the side menu hidden.
            if(CameraMovements.m_singleton.m_aZooms[(int)m_eNumZoom].m_bDisplayLayers == false)
            {
                gumInstance.HideMenuAppart(true, GUIManager.m_bHorizontalRes , 0.0f, 0.1f);
            }
        }
    }

    //---------------------------------------------------------------
    //
    private void AnimateButton()
    {
        // First chain
        RectTransform rtrsButton = GetComponent<RectTransform>();
        // The first stage grows the button to 1.5 while its images fade out and the outer circle
        // grows to 1.4.
        GUIAnimator.ScaleTo(rtrsButton, 1.5f, 1.5f, 0.0f, 0.2f, AnimationEasing.easeCircleIn);

        List<MaskableGraphic> listFaders = new List<MaskableGraphic>();
        listFaders.Add(transform.Find("CircleIn").GetComponent<Image>());
        listFaders.Add(transform.Find("CircleOut").GetComponent<Image>());
        listFaders.Add(GetComponentInChildren<RawImage>());

        GUIAnimator.FadeOut(listFaders, 0.0f, 0.2f, AnimationEasing.easeCircleIn);

        RectTransform rtrsCircleOut = transform.Find("CircleOut").GetComponent<RectTransform>();
        GUIAnimator.ScaleTo(rtrsCircleOut, 1.4f, 1.4f, 0.0f, 0.2f, AnimationEasing.easeCircleIn);


        // Second chain 
        GUIAnimator.ScaleTo(rtrsButton, 1.0f, 1.0f, 0.5f, 1.6f, AnimationEasing.easeCubicOut, AnimFinished);


        listFaders = new List<MaskableGraphic>();
        listFaders.Add(transform.Find("CircleIn").GetComponent<Image>());
        listFaders.Add(transform.Find("CircleOut").GetComponent<Image>());
        // The circles return to the GUIManager button transparency rather than full opacity, while
        // the RawImage below fades fully back in.
        GUIAnimator.FadeTo(listFaders, GUIManager.ms_gumInstance.m_fButtonTransparency, 0.5f, 1.4f, AnimationEasing.easeCubicOut);

        listFaders = new List<MaskableGraphic>();
        listFaders.Add(GetComponentInChildren<RawImage>());
        GUIAnimator.FadeIn(listFaders, 0.5f, 1.4f, AnimationEasing.easeCubicOut);

        GUIAnimator.ScaleTo(rtrsCircleOut, 1.0f, 1.0f, 0.4f, 0.7f, AnimationEasing.easeCircleOut);
    }

    //---------------------------------------------------------------
    // Animation callback
    private void AnimFinished(object _objParam)
    {
        m_bIsAnimating = false;

        // Restore "mouse over function" if needed
        if(m_bIsMouseOver == true)
        {
            // Passing null is fine because OnPointerEnter never reads its event data. This
            // reapplies the hover scale and re-notifies GUIManager.
            OnPointerEnter(null);
        }
    }
}
