/*
 * Holds an ordered list of waypoint objects, normally the children of a "WayPoints" child, plus an
 * optional weighted list of forks to other paths. Start calls the subclass hooks around the
 * fork-weight sum. Then, if the subclass left the component enabled, it fast-forwards the path by
 * running FixedUpdate repeatedly for m_fWarmTime. FixedUpdate forwards to the subclass hooks.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PathBase : MonoBehaviour
{
	public bool m_bUseForks;

	public bool m_bDebugMode = true;
	public Color m_colSceneDrawColor = Color.white;

	public float m_fWarmTime;

	public List<GameObject> m_lstWayPoints;
	public List<PathFork> m_lstForks;

	/// <summary>
	/// Sum of all fork weights, filled at Start only when forks are enabled; pickFork draws from
	/// it.
	/// </summary>
	protected int m_iForksOverallWeight;
	/// <summary>
	/// Counts down during warm so subclasses can hand the time still to simulate to objects created
	/// mid warm-up.
	/// </summary>
	protected float m_fRemainingWarmTime;
	protected GameObject m_goWayPointsContainer;
	protected GameObject m_goWayPointPrefab;



    protected abstract void onStartBegin();
    protected abstract void onStartEnd();
    protected abstract void onFixedUpdateBegin();
    protected abstract void onFixedUpdateEnd();

    void Start()
	{
		onStartBegin();

		if (m_bUseForks)
		{
			calculateForksOverallWeight();
		}

		onStartEnd();

		if (enabled)
		{
			warm();
		}
	}

	void FixedUpdate()
	{
		onFixedUpdateBegin();
		onFixedUpdateEnd();
	}



	public void buildPath()	// To build a custom container gameobject, name it "WayPoints" and set it as a child of current transform.
	{
		createWaypointsContainer();

		checkWayPointsList(); // Remove references that reference null values.
	}



	private void createWaypointsContainer()
	{
		// An existing child named "WayPoints" wins; otherwise a container already held is kept;
		// only then is a new one created.
		Transform _trWayPointsContainer = transform.Find("WayPoints");
		if (_trWayPointsContainer != null)
		{
			m_goWayPointsContainer = _trWayPointsContainer.gameObject;
		}
		else if (m_goWayPointsContainer == null)
		{
			m_goWayPointsContainer = new GameObject("WayPoints");
			m_goWayPointsContainer.transform.parent = transform;
		}
	}

	private void checkWayPointsList()
	{
		// An empty or unset list is refilled from the container's children, in hierarchy order.
		if (m_lstWayPoints == null || m_lstWayPoints.Count == 0)
		{
			gatherWayPoints();
		}

		int i = 0;
		while (i < m_lstWayPoints.Count)
		{
			if (m_lstWayPoints[i] == null)
			{
				// i only advances when an entry is kept, since RemoveAt shifts the next entry into
				// slot i.
				m_lstWayPoints.RemoveAt(i);
			}
			else
			{
				i++;
			}
		}
	}



	public void gatherWayPoints()
	{
		createWaypointsContainer();

		m_lstWayPoints = new List<GameObject>();
		for (int i = 0; i < m_goWayPointsContainer.transform.childCount; i++)
		{
			m_lstWayPoints.Add(m_goWayPointsContainer.transform.GetChild(i).gameObject);
		}
	}

	public GameObject getWayPoint(int _iWayPointIndex)
	{
		GameObject _goRes = null;

		// -1 is accepted as an alias for the last waypoint.
		if (_iWayPointIndex == -1)
		{
			_iWayPointIndex = m_lstWayPoints.Count - 1;
		}
		if (_iWayPointIndex >= 0 && _iWayPointIndex < m_lstWayPoints.Count)
		{
			_goRes = m_lstWayPoints[_iWayPointIndex];
		}
		else
		{
			Debug.LogError("PathBase.cs (getWayPoint) : Invalid index on path " + gameObject.name + ". Trying to get waypoint " + _iWayPointIndex + ". Will return zero vector.");
		}
		return _goRes;
	}



	private void calculateForksOverallWeight()
	{
		m_iForksOverallWeight = 0;
		if (m_lstForks != null && m_lstForks.Count > 0)
		{
			for (int i = 0; i < m_lstForks.Count; i++)
			{
				// Weights below 1 are raised to 1 in place, so every fork can be chosen.
				if (m_lstForks[i].m_iForkWeight < 1)
				{
					m_lstForks[i].m_iForkWeight = 1;
				}

				m_iForksOverallWeight += m_lstForks[i].m_iForkWeight;
			}
		}
	}

	public PathBase pickFork(int _iForkIndex = -1)
	{
		if (m_bUseForks && m_lstForks.Count > 0)
		{
			if (_iForkIndex == -1)
			{
				// Weighted draw: with weights 1 and 3 the total is 4. A draw of 0 stops at fork 0
				// (running sum 1); a draw of 2 passes fork 0 and stops at fork 1 (running sum 4).
				int _iRandWeight = Random.Range(0, m_iForksOverallWeight);
				int _iCurWeight = 0;
				do
				{
					_iCurWeight += m_lstForks[++_iForkIndex].m_iForkWeight;
				}
				while (_iCurWeight <= _iRandWeight);
			}

			if (_iForkIndex >= 0 && _iForkIndex < m_lstForks.Count)
			{
				return m_lstForks[_iForkIndex].m_scrForkPath;
			}
		}

		return null;
	}



	private void warm()
	{
		// For example, 2 s of warm time at 0.02 s per step gives 100 FixedUpdate calls within this
		// one Start.
		int _iNbLoops = (int)(m_fWarmTime / Time.deltaTime);
		m_fRemainingWarmTime = m_fWarmTime;

		for (int i = 0; i < _iNbLoops; i++)
		{
			m_fRemainingWarmTime -= Time.deltaTime;
			FixedUpdate();
		}
	}



	// Misc ==================
	public int count()
	{
		return m_lstWayPoints.Count;
	}

	public void revert()
	{
		m_lstWayPoints.Reverse();
	}

	public void reset()
	{
		for (int i = 0; i < m_lstWayPoints.Count; i++)
		{
			if (m_lstWayPoints[i] != null)
			{
				// DestroyImmediate removes the objects at once, which also works outside play
				// mode.
				DestroyImmediate(m_lstWayPoints[i]);
			}
		}
		m_lstWayPoints.Clear();
	}
	// ================== Misc
}
