using UnityEngine;
using UnityEngine.EventSystems;

public class ImageAppartFullscreenScript : MonoBehaviour, IPointerClickHandler
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        GUIManager.ms_gumInstance.ClickImageAppartFullscreen();
    }
}
