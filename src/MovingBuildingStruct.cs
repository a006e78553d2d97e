/*
 * Serializable data holder: objects to move, a landmark object and three distances that default to
 * zero.
 */
using UnityEngine;

[System.Serializable]
public class MovingBuildingStruct {

    public GameObject[] m_arrObjetsToMove;
    public GameObject m_goLandmark;

    public float m_fTotalMovingDistance = 0f;
    public float m_fBeginMoveDistance = 0f;
    public float m_fEntirelyMovedDistance = 0f;
}
