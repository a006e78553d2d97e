/*
 * Collects "Building"-tagged objects at Start into one static list, sorted with
 * CustomTools.sortObjectPartByName. Each part is raised to m_fStoredHeight, keeping x and z, and
 * hidden. BuildingBrowser reads the list to step through the parts.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildingManager : MonoBehaviour {
    public static List<OBJECT_PART> m_lstParts = null;
    public static float m_fStoredHeight = 30.0f;
    private static bool m_bIsLoaded = false;

    void Start() {
        m_bIsLoaded = false;
        gatherParts();
        sortParts();
        resetPartsHeight();
        setPartsActive(false);
    }

    private static void gatherParts() {
        if (!m_bIsLoaded) {
            GameObject[] goParts = GameObject.FindGameObjectsWithTag("Building");
            m_lstParts = new List<OBJECT_PART>();

            foreach (GameObject goPart in goParts) {
                m_lstParts.Add(new OBJECT_PART(goPart));
            }

            m_bIsLoaded = true;
        }
    }

    private static void sortParts() {
        if (m_bIsLoaded) {
            m_lstParts.Sort(CustomTools.sortObjectPartByName);
        }
    }

    /// <summary>
    /// Unlike resetPartsHeight, this places every part at (0, h, 0) and discards its x and z.
    /// </summary>
    private static void setPartsPosition() {
        if (m_bIsLoaded) {
            Vector3 v3fPos = new Vector3(0f, m_fStoredHeight, 0f);
            for (int i = 0; i < m_lstParts.Count; i++) {
                if (m_lstParts[i] != null) {
                    m_lstParts[i].m_goPart.transform.position = v3fPos;
                }
            }
        }
    }

    public static void setPartsActive(bool _bActive, string _strName = "") {
        // Children are switched first, then the part itself; null entries are skipped.
        for (int i = 0; i < m_lstParts.Count; i++) {
            if (m_lstParts[i] != null) {
                CustomTools.setChildActive(m_lstParts[i].m_goPart.transform, _bActive);
                m_lstParts[i].m_goPart.SetActive(_bActive);
            }
        }
    }

    public static void resetPartsHeight() {
        Vector3 v3fPos;

        for (int i = 0; i < m_lstParts.Count; i++) {
            if (m_lstParts[i] != null) {
                v3fPos = m_lstParts[i].m_goPart.transform.position;
                v3fPos.y = m_fStoredHeight;
                m_lstParts[i].m_goPart.transform.position = v3fPos;
            }
        }
    }

}
