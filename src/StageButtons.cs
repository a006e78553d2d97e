/*
 * Up or down button, chosen by m_bAddStage, that moves AppartmentBrowser to the next or previous
 * apartment part. A click bounces the button, asks GUIManager to reset the stage buttons, changes
 * the part and fades the button's graphic when the new index reaches the end of the range.
 * m_bIsAnimating stays true from a click until ChangingPartComplete is called, and
 * AnyStageButtonAnimating blocks further clicks meanwhile.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class StageButtons : MonoBehaviour, IPointerClickHandler
{
    public bool m_bAddStage;

    private bool m_bIsAnimating;


    // Use this for initialization
    void Start()
    {
        m_bIsAnimating = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_bAddStage)
        {
            // Example: with ms_iMaxPartsIndex 3 the valid indexes are 0 to 2, so adding is allowed
            // only from 0 or 1.
            if (AppartmentBrowser.ms_iCurPartIndex < AppartmentBrowser.ms_iMaxPartsIndex - 1 && !GUIManager.ms_gumInstance.AnyStageButtonAnimating())
            {

                m_bIsAnimating = true;

                GUIManager.ms_gumInstance.ResetStagesButtons();
                
                // The two moves form a bounce: 6 units up over 0.1 s, then 6 back down starting at
                // 0.15 s.
                GUIAnimator.Move(GetComponent<RectTransform>(), 0.0f, 6.0f, 0.0f, 0.1f, AnimationEasing.linear);
                GUIAnimator.Move(GetComponent<RectTransform>(), 0.0f, -6.0f, 0.15f, 0.1f, AnimationEasing.linear);

                AppartmentBrowser.setAppartmentPart(AppartmentBrowser.ms_iCurPartIndex + 1);


                // The index is read again after setAppartmentPart, so the fade happens when the
                // new part is the last one.
                if (AppartmentBrowser.ms_iCurPartIndex == AppartmentBrowser.ms_iMaxPartsIndex - 1)
                {
                    GUIAnimator.FadeTo(gameObject.GetComponentInChildren<MaskableGraphic>(), 0.6f, 0.0f, 0.3f, AnimationEasing.linear);
                }
            }
        }
        else if (AppartmentBrowser.ms_iCurPartIndex > 0 && !GUIManager.ms_gumInstance.AnyStageButtonAnimating())
        {
            // Removing needs an index above 0; the bounce runs in the opposite direction.
            m_bIsAnimating = true;

            GUIManager.ms_gumInstance.ResetStagesButtons();

            GUIAnimator.Move(GetComponent<RectTransform>(), 0.0f, -6.0f, 0.0f, 0.1f, AnimationEasing.linear);
            GUIAnimator.Move(GetComponent<RectTransform>(), 0.0f, 6.0f, 0.15f, 0.1f, AnimationEasing.linear);

            AppartmentBrowser.setAppartmentPart(AppartmentBrowser.ms_iCurPartIndex - 1);

            // Reaching part 0 fades this button's graphic, as the add button does at the top.
            if (AppartmentBrowser.ms_iCurPartIndex == 0)
            {
                GUIAnimator.FadeTo(gameObject.GetComponentInChildren<MaskableGraphic>(), 0.6f, 0.0f, 0.3f, AnimationEasing.linear);
            }
        }
    }

    public bool IsAnimating()
    {
        return m_bIsAnimating;
    }

    public void ChangingPartComplete()
    {
        m_bIsAnimating = false;
    }
}
