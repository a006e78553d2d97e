/*
 * Turns a mouse click on an apartment layer into loading that apartment. LayerManager attaches
 * this component and sets its name, group, apartment and model strings; a press followed by a
 * release on the same object calls AppartmentBrowser.loadAppartment when the click qualifies.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LayerClicked : MonoBehaviour
{
    private bool m_bIsClickable;
    private bool m_bIsClicked;

    private string m_strName;
    private string m_strGroup;
    private string m_strAppart;
    private string m_strAppartModelName;

    private Vector3 m_v3fCLickedMousePos;


    private void OnMouseDown()
    {
        Debug.Log("LAYER : OnMouseDown");
        // Only the press position is recorded here; the decision waits for the release.
        if(gameObject.activeSelf)
        {
            m_bIsClicked = true;
            m_v3fCLickedMousePos = Input.mousePosition;
        }
    }

    private void OnMouseUp()
    {
        // A release counts only in building view and when this layer's group matches the current
        // zoom button ID; otherwise m_bIsClicked stays set.
        if (gameObject.activeSelf && m_bIsClicked && GUIManager.ms_gumInstance.IsBuildingViewMode() &&
            m_strGroup == GUIManager.ms_gumInstance.getZoomButtonID())
        {
            m_bIsClicked = false;

            Debug.Log(m_strName + " / " + m_strGroup + " / " + m_strAppart);

            // A squared distance below 100 means the pointer moved less than 10 pixels, so a drag
            // is not taken as a click; releases over UI elements are ignored as well.
            if ((m_v3fCLickedMousePos - Input.mousePosition).sqrMagnitude < 100 && !EventSystem.current.IsPointerOverGameObject())
            {
                AppartmentBrowser.loadAppartment(m_strName, m_strGroup, m_strAppart, m_strAppartModelName);
            }
        }
    }

    public void setName(string _strName)
    {
        m_strName = _strName;
    }

    public void setGroup(string _strGroup)
    {
        m_strGroup = _strGroup;
    }

    public void setAppart(string _strAppart)
    {
        m_strAppart = _strAppart;
    }

    public void setAppartModelName(string _strAppartModelName)
    {
        m_strAppartModelName = _strAppartModelName;
    }

    public void onShown()
    {
        m_bIsClickable = true;
    }

    public void onHidden()
    {
        m_bIsClickable = false;
    }
}
