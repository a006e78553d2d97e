/*
 * Builds per-model part lists and stage lists from the scene's "Appartment"-tagged objects at
 * Start, then places the parts and hides them. Start's order matters: gather, sort, position,
 * hide. AppartmentBrowser reads a model's list through getAppartmentParts and uses m_fStoredHeight
 * as the raised height. AddStage and RemoveStage pick a stage of the model named by
 * AppartmentBrowser.ms_strAppartmentModelName, and Update animates it over m_fMoveApptPartDuration
 * seconds. All state is static.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppartmentManager : MonoBehaviour {
    /// <summary>
    /// Seconds since the current stage animation began; reset by AddStage and RemoveStage.
    /// </summary>
    public static float m_fMoveApptPartElapsedTime = 0.0f;
    public static float m_fMoveApptPartDuration = 0.7f;
    public static int m_iCurrentStageNum = 0;
    public static float m_fStoredHeight = 1.5f;

    public static Dictionary<string, List<OBJECT_PART>> m_dicAppartments = null;
    public static Dictionary<string, List<GameObject>> m_dicAppartmentsStages = null;

    private static bool m_bIsLoaded = false;

    /// <summary>
    /// True while a stage animation runs; AddStage and RemoveStage do nothing until it clears.
    /// </summary>
    private static bool m_bNeedMoveApptPart = false;
    private static bool m_bApptPartIsRemoving = false;

    void Start() {
        m_bIsLoaded = false;
        m_bNeedMoveApptPart = false;
        m_bApptPartIsRemoving = false;
        m_iCurrentStageNum = 0;
        m_fMoveApptPartElapsedTime = 0.0f;
        gatherAppartments();
        sortAppartmentParts();
        setAppartmentsPartsPosition();
        setAppartmentsPartsActive(false);
    }

    /// <summary>
    /// On add, the stage at the new index falls linearly from the stored height to 0; at 0.35 of
    /// 0.7 s it is at 0.75. It snaps to zero when done. On remove, the stage just above the
    /// decremented index rises from 0 toward the stored height.
    /// </summary>
    void Update() {
        if (m_bNeedMoveApptPart) {
            m_fMoveApptPartElapsedTime += Time.deltaTime;

            if (!m_bApptPartIsRemoving) {
                float stageHeight = (1.0f - m_fMoveApptPartElapsedTime / m_fMoveApptPartDuration) * m_fStoredHeight;
                m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName][m_iCurrentStageNum].transform.position = new Vector3(0.0f, stageHeight, 0.0f);
                if (m_fMoveApptPartElapsedTime > m_fMoveApptPartDuration) {
                    m_bNeedMoveApptPart = false;
                    m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName][m_iCurrentStageNum].transform.position = Vector3.zero;
                }
            } else {
                float stageHeight = (m_fMoveApptPartElapsedTime / m_fMoveApptPartDuration) * m_fStoredHeight;
                m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName][m_iCurrentStageNum + 1].transform.position = new Vector3(0.0f, stageHeight, 0.0f);
                if (m_fMoveApptPartElapsedTime > m_fMoveApptPartDuration) {
                    m_bNeedMoveApptPart = false;
                }
            }
        }
    }

    /// <summary>
    /// Every tagged object creates a key from the fourth "_"-separated token of its name. Only
    /// names starting with "Appt" (case-insensitive) add parts and stages, so a key can hold an
    /// empty list, which AppartmentBrowser treats as gallery mode.
    /// </summary>
    private static void gatherAppartments() {
        if (!m_bIsLoaded) {
            GameObject[] goParts = GameObject.FindGameObjectsWithTag("Appartment");
            m_dicAppartments = new Dictionary<string, List<OBJECT_PART>>();
            m_dicAppartmentsStages = new Dictionary<string, List<GameObject>>();

            string strKey;
            foreach (GameObject goPart in goParts) {
                strKey = goPart.name.Split("_"[0])[3];
                if (!m_dicAppartments.ContainsKey(strKey)) {
                    m_dicAppartments[strKey] = new List<OBJECT_PART>();
                }

                if (goPart.name.StartsWith("Appt", System.StringComparison.CurrentCultureIgnoreCase)) {
                    m_dicAppartments[strKey].Add(new OBJECT_PART(goPart));

                    if (!m_dicAppartmentsStages.ContainsKey(strKey)) {
                        m_dicAppartmentsStages[strKey] = new List<GameObject>();
                    }

                    // All children become stages in child order; every child except the first is
                    // lifted to the stored height.
                    for (int i = 0; i < goPart.transform.childCount; i++) {
                        m_dicAppartmentsStages[strKey].Add(goPart.transform.GetChild(i).gameObject);
                        if (i > 0) {
                            goPart.transform.GetChild(i).position = new Vector3(0.0f, m_fStoredHeight, 0.0f);
                        }
                    }
                }
            }

            m_bIsLoaded = true;
        }
    }

    private static void sortAppartmentParts() {
        if (m_bIsLoaded) {
            foreach (KeyValuePair<string, List<OBJECT_PART>> lstParts in m_dicAppartments) {
                if (lstParts.Value != null) {
                    // Gives each model's parts an index order that doesn't depend on the order
                    // FindGameObjectsWithTag returns them in.
                    lstParts.Value.Sort(CustomTools.sortObjectPartByName);
                }
            }
        }
    }

    /// <summary>
    /// The first part moves to (0, h, 0), and its old position becomes the offset for the rest.
    /// Each later part shifts by that x and z, and its y is set to h. With h = 1.5, a first part at
    /// (10,0,5) and a second at (10,3,5), both end at (0,1.5,0).
    /// </summary>
    private static void setAppartmentsPartsPosition() {
        if (m_bIsLoaded) {
            bool bIsFirstPart;
            Vector3 v3fInterval = Vector3.zero;

            foreach (KeyValuePair<string, List<OBJECT_PART>> kvpPair in m_dicAppartments) {
                if (kvpPair.Value != null) {
                    bIsFirstPart = false;
                    v3fInterval = Vector3.zero;
                    foreach (OBJECT_PART goPart in kvpPair.Value) {
                        if (!bIsFirstPart) {
                            Vector3 v3fPos = Vector3.zero;

                            v3fInterval = goPart.m_goPart.transform.position;

                            v3fPos.y = m_fStoredHeight;
                            goPart.m_goPart.transform.position = v3fPos;

                            bIsFirstPart = true;
                        } else {
                            v3fInterval.y = goPart.m_goPart.transform.position.y - m_fStoredHeight;
                            goPart.m_goPart.transform.position -= v3fInterval;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stops any stage animation and lifts every stage but the first. The current model name must
    /// be a key, or the dictionary indexer throws.
    /// </summary>
    public static void ResetApptStages() {
        m_bNeedMoveApptPart = false;
        m_iCurrentStageNum = 0;
        if (m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName].Count > 0) {
            for (int i = 1; i < m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName].Count; i++) {
                m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName][i].transform.position = new Vector3(0f, m_fStoredHeight, 0f);
            }
        }
    }

    /// <summary>
    /// With 3 stages, going from index 0 to 1 keeps add enabled and going from 1 to 2 disables it;
    /// remove is enabled either way.
    /// </summary>
    public static void AddStage() {
        if (!m_bNeedMoveApptPart) {
            if (m_iCurrentStageNum < m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName].Count - 1) {
                m_iCurrentStageNum++;
                if (m_iCurrentStageNum < m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName].Count - 1) {
                    GUIManager.ms_gumInstance.EnableAddApptStage();
                } else {
                    GUIManager.ms_gumInstance.DisableAddApptStage();
                }

                GUIManager.ms_gumInstance.EnableRemoveApptStage();

                m_fMoveApptPartElapsedTime = 0.0f;

                m_bApptPartIsRemoving = false;
                m_bNeedMoveApptPart = true;
            }
        }
    }

    /// <summary>
    /// Symmetric to AddStage: reaching index 0 disables remove, and add is always re-enabled.
    /// </summary>
    public static void RemoveStage() {
        if (!m_bNeedMoveApptPart) {
            if (m_dicAppartmentsStages[AppartmentBrowser.ms_strAppartmentModelName].Count > 0 && m_iCurrentStageNum > 0) {
                m_iCurrentStageNum--;
                if (m_iCurrentStageNum == 0) {
                    GUIManager.ms_gumInstance.DisableRemoveApptStage();
                } else {
                    GUIManager.ms_gumInstance.EnableRemoveApptStage();
                }

                GUIManager.ms_gumInstance.EnableAddApptStage();

                m_fMoveApptPartElapsedTime = 0.0f;

                m_bApptPartIsRemoving = true;
                m_bNeedMoveApptPart = true;
            }
        }
    }

    /// <summary>
    /// An empty name applies the change to every model.
    /// </summary>
    public static void setAppartmentsPartsActive(bool _bActive, string _strName = "") {
        foreach (KeyValuePair<string, List<OBJECT_PART>> kvpPair in m_dicAppartments) {
            if (_strName == string.Empty || _strName == kvpPair.Key) {
                if (kvpPair.Value != null) {
                    setAppartmentsPartsActive(_bActive, kvpPair.Value);
                }
            }
        }
    }

    public static void setAppartmentsPartsActive(bool _bActive, List<OBJECT_PART> _lstAppartmentParts) {
        if (_lstAppartmentParts != null) {
            foreach (OBJECT_PART part in _lstAppartmentParts) {
                // Children are switched first, then the part object itself.
                CustomTools.setChildActive(part.m_goPart.transform, _bActive);
                part.m_goPart.SetActive(_bActive);
            }
        }
    }

    public static void resetAppartmentPartsHeight(string _strName = "") {
        foreach (KeyValuePair<string, List<OBJECT_PART>> kvpPair in m_dicAppartments) {
            if (_strName == string.Empty || _strName == kvpPair.Key) {
                if (kvpPair.Value != null) {
                    resetAppartmentPartsHeight(kvpPair.Value);
                }
            }
        }
    }

    /// <summary>
    /// Only y changes; x and z stay put.
    /// </summary>
    public static void resetAppartmentPartsHeight(List<OBJECT_PART> _lstAppartmentParts) {
        if (_lstAppartmentParts != null) {
            Vector3 v3fPos;
            foreach (OBJECT_PART part in _lstAppartmentParts) {
                v3fPos = part.m_goPart.transform.position;
                v3fPos.y = m_fStoredHeight;
                part.m_goPart.transform.position = v3fPos;
            }
        }
    }

    /// <summary>
    /// Linear scan of the keys. It returns the stored list itself, or null for an empty or unknown
    /// name.
    /// </summary>
    public static List<OBJECT_PART> getAppartmentParts(string _strName) {
        List<OBJECT_PART> lstParts = null;
        if (_strName != string.Empty) {
            foreach (KeyValuePair<string, List<OBJECT_PART>> kvpPair in m_dicAppartments) {
                if (kvpPair.Key == _strName) {
                    lstParts = kvpPair.Value;
                    break;
                }
            }
        }

        return lstParts;
    }

}
