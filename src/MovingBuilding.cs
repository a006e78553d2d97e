/*
 * Each frame, slides the parts of each building along their local Y axis by how close the camera
 * is to that building's landmark, so the parts move into place as the camera approaches.
 */
using UnityEngine;

public class MovingBuilding : MonoBehaviour
{
	public GameObject m_goCamera;
	public MovingBuildingStruct[] m_arrMovingBuildings;	// for each building
	
	// Use this for initialization
	void Start ()
	{
	}

	// Update is called once per frame
	void Update ()
	{
		for(int i = 0; i < m_arrMovingBuildings.Length; i++)
		{
			float lfDistanceFromCam = Vector3.Distance(m_goCamera.transform.position, m_arrMovingBuildings[i].m_goLandmark.transform.position);
			for(int j = 0; j < m_arrMovingBuildings[i].m_arrObjetsToMove.Length; j++)
			{
				// The factor is 0 at or beyond the begin distance and 1 at or inside the end
				// distance; e.g. with begin 100, end 50 and distance 75, the factor is 1 -
				// (-25)/(-50) = 0.5, so half the total distance.
				m_arrMovingBuildings[i].m_arrObjetsToMove[j].transform.localPosition = new Vector3(0,
				m_arrMovingBuildings[i].m_fTotalMovingDistance *
				Mathf.Clamp(1.0f - (lfDistanceFromCam - m_arrMovingBuildings[i].m_fBeginMoveDistance) / (m_arrMovingBuildings[i].m_fEntirelyMovedDistance - m_arrMovingBuildings[i].m_fBeginMoveDistance), 0.0f, 1.0f),
				0);
			}
		}
	}
}
