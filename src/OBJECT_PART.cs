using UnityEngine;

// Data class containing info on an object part
[System.Serializable]
public class OBJECT_PART
{
    public bool m_bIsDummy;           // is it a dummy gameObject
    public GameObject m_goPart;       // the GameObject
    public Bounds m_bdsBoundsPart;    // Bounds (3D mesh)


    // Constructor
    public OBJECT_PART(GameObject _goPart)
    {

        // Init informations
        if (_goPart != null)
        {

            m_goPart = _goPart;

            // Bounds management
            Transform goBoundsChild = m_goPart.transform.Find("ApptB");
            if (goBoundsChild == null)
            {
                goBoundsChild = m_goPart.transform.Find("BuildingB");
            }
            if (goBoundsChild == null)
            {
                goBoundsChild = m_goPart.transform.Find("PartB");
            }

            m_bdsBoundsPart = goBoundsChild != null ? goBoundsChild.GetComponent<Renderer>().bounds : CustomTools.getBounds(m_goPart);

            m_bIsDummy = (m_bdsBoundsPart.extents == Vector3.zero);


        }
    }
}
