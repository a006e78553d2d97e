/*
 * Holds a visibility flag that starts false; Show and Hide set it, and GetVisible reads it.
 */
using UnityEngine;

public class ClickableVegetation : MonoBehaviour 
{

    public Texture m_texTextureGUI;

    private bool m_bVisible;

    // Use this for initialization
    void Start ()
    {
        m_bVisible = false;
    }
	
	// Update is called once per frame
	void Update ()
    {       
    }

    /// <summary>
    /// Show on an already visible object, or Hide on a hidden one, leaves the flag unchanged.
    /// </summary>
    public void Show()
    {
        if (!m_bVisible)
        {
            m_bVisible = true;
        }
    }

    public void Hide()
    {
        if (m_bVisible)
        {
            m_bVisible = false;
        }
    }

    public bool GetVisible()
    {
        return m_bVisible;
    }
}
