/*
 * Click target that toggles the apartment view menu through GUIManager and shows the arrow icon
 * matching the state it returns.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ToggleApptMenu : MonoBehaviour, IPointerClickHandler
{
    private GameObject m_goArrowRight;
    private GameObject m_goArrowLeft;

    // Use this for initialization
    void Start()
    {
        // Both child icons must exist under these names, or Start throws.
        m_goArrowRight = transform.Find("IconRight").gameObject;
        m_goArrowLeft = transform.Find("IconLeft").gameObject;
        InitArrows();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void InitArrows()
    {
        // Initial state: right arrow shown, left arrow hidden.
        m_goArrowLeft.SetActive(false);
        m_goArrowRight.SetActive(true);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GUIManager.ms_gumInstance.IsClickEnabled())
        {
            // ToggleApptViewMenu's return value picks the arrow: true shows the left one.
            SetArrowState(GUIManager.ms_gumInstance.ToggleApptViewMenu());
        }
    }

    public void SetArrowState(bool _bLeftEnabled)
    {
        // Exactly one of the two arrows is active after either branch.
        if (_bLeftEnabled)
        {
            m_goArrowLeft.SetActive(true);
            m_goArrowRight.SetActive(false);
        }

        else
        {
            m_goArrowRight.SetActive(true);
            m_goArrowLeft.SetActive(false);
        }
    }
}
