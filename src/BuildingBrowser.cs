/*
 * Steps through the building's parts like floors, using BuildingManager.m_lstParts, which must be
 * filled before this Start runs. Moving to a higher index shows that part and lowers it to y 0.
 * Moving back lifts the current part to AppartmentManager.m_fStoredHeight and hides it.
 * m_singleton, onStart and onUpdate come from the CameraMovements base. On the first Update, all
 * parts are hidden and the view jumps immediately to the start part; tweened moves are counted so
 * no new move starts until their callbacks run.
 */
using UnityEngine;

public class BuildingBrowser : CameraMovements {

    private const float DEFAULT_SWITCH_TIME = 1.0f;

    public float m_fSwitchPartTime = 1.0f;
    public int m_iStartAtPart = 0;

    private static bool m_bMustInitLevelMenu = false;

    private static int m_iChangingParts = 0;
    private static int m_iStartPartIndex = 0;
    private static int m_iMaxPartsIndex = 0;

    private static float m_fTime = DEFAULT_SWITCH_TIME;

    private static OBJECT_PART m_partCurrent;

    private static int m_iCurPartIndex = -1;

    void Start() {
        if (m_singleton == null) {
            onStart();

            m_bMustInitLevelMenu = true;

            m_iChangingParts = 0;

            m_iMaxPartsIndex = BuildingManager.m_lstParts.Count;

            m_iCurPartIndex = -1;
            // The start index is clamped into range: 5 with 3 parts becomes 2, and -1 becomes 0.
            m_iStartPartIndex = m_iStartAtPart >= 0 ? (m_iStartAtPart < m_iMaxPartsIndex ? m_iStartAtPart : m_iMaxPartsIndex - 1) : 0;

            m_fTime = m_fSwitchPartTime >= 0.0f ? m_fSwitchPartTime : DEFAULT_SWITCH_TIME;

            m_singleton = this;
        } else {
            Debug.Log("BuildingBrowser.cs (Start) on gameobject " + gameObject.name + " : This script is supposed to be a singleton and you're trying to instantiate twice (first was on " + m_singleton.gameObject.name + ").");
        }
    }

    void Update() {
        onUpdate();

        // Runs once, on the first Update after Start.
        if (m_bMustInitLevelMenu) {
            BuildingManager.setPartsActive(false);
            goToStartPart();

            m_bMustInitLevelMenu = false;
        }
    }

    /// <summary>
    /// Steps immediately from 0 upward until the start index is reached. A start of 2 calls 0, 1
    /// and 2, leaving all three parts lowered and active.
    /// </summary>
    public static void goToStartPart() {
        int i = 0;

        do {
            setAppartmentPart(i, true);
            i++;
        } while (m_iCurPartIndex != m_iStartPartIndex);
    }

    /// <summary>
    /// Same one-step, in-range, no-tween rule as the apartment browser. Immediate moves don't touch
    /// the tween counter.
    /// </summary>
    public static bool setAppartmentPart(int _iPartIndex, bool _bImmediate = false) {
        if (m_iChangingParts == 0) {
            bool bMovingDown = (_iPartIndex > m_iCurPartIndex);

            if ((_iPartIndex >= 0 && _iPartIndex < m_iMaxPartsIndex) && (Mathf.Abs(_iPartIndex - m_iCurPartIndex) == 1)) {
                if (bMovingDown) {
                    movePartsDown(_iPartIndex, _bImmediate);
                } else {
                    movePartsUp(_iPartIndex, _bImmediate);
                }

                m_iCurPartIndex = _iPartIndex;
                return true;
            }
        }

        return false;
    }

    private static void movePartsDown(int _iPartIndex, bool _bImmediate = false) {
        m_partCurrent = BuildingManager.m_lstParts[_iPartIndex];

        CustomTools.setChildActive(m_partCurrent.m_goPart.transform, true); // Using custom method to set Child gameobjects active
        m_partCurrent.m_goPart.SetActive(true);                             // Set building part gameobject active

        Vector3 v3fPos = m_partCurrent.m_goPart.transform.position;
        v3fPos.y = 0.0f;

        if (!_bImmediate) {
            m_iChangingParts++;

            iTween.MoveTo(m_partCurrent.m_goPart, iTween.Hash(
                                                          "name", "itwMovePart" + _iPartIndex,
                                                          "position", v3fPos,
                                                          "easetype", "easeOutExpo",
                                                          "time", m_fTime,
                                                          "oncompletetarget", m_singleton.gameObject,
                                                          "oncomplete", "onMoveDownComplete"));
        } else {
            m_partCurrent.m_goPart.transform.position = v3fPos;
        }
    }

    /// <summary>
    /// Lifts the current part. An immediate move hides it and swaps the current part at once; a
    /// tweened move leaves both to onMoveUpComplete.
    /// </summary>
    private static void movePartsUp(int _iPartIndex, bool _bImmediate = false) {
        Vector3 v3fPos = m_partCurrent.m_goPart.transform.position;
        v3fPos.y = AppartmentManager.m_fStoredHeight;

        if (!_bImmediate) {
            m_iChangingParts++;

            iTween.MoveTo(m_partCurrent.m_goPart, iTween.Hash(
                                                          "name", "itwMovePart" + _iPartIndex,
                                                          "position", v3fPos,
                                                          "easetype", "easeOutQuad",
                                                          "time", m_fTime,
                                                          "oncompletetarget", m_singleton.gameObject,
                                                          "oncomplete", "onMoveUpComplete"));
        } else {
            m_partCurrent.m_goPart.transform.position = v3fPos;

            CustomTools.setChildActive(m_partCurrent.m_goPart.transform, false); // Using custom method to set Child gameobjects inactive
            m_partCurrent.m_goPart.SetActive(false);                             // Set building part gameobject inactive

            m_partCurrent = BuildingManager.m_lstParts[_iPartIndex];
        }
    }

    public void onMoveDownComplete() {
        m_iChangingParts--;
    }

    public void onMoveUpComplete() {
        m_iChangingParts--;
        CustomTools.setChildActive(m_partCurrent.m_goPart.transform, false); // Using custom method to set Child gameobjects inactive
        m_partCurrent.m_goPart.SetActive(false);                             // Set building part gameobject inactive
        // m_iCurPartIndex was already set to the target, so the part now on top becomes current.
        m_partCurrent = BuildingManager.m_lstParts[m_iCurPartIndex];
    }

    public static int getCurPartIndex() {
        return m_iCurPartIndex;
    }

    public static bool isMoving() {
        return m_iChangingParts > 0;
    }

}
