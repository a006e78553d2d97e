/*
 * Spawns followers onto a path and tracks how many are on it. Each physics step adds time to a
 * spawn timer while the total and concurrent limits allow. When the timer passes the delay, it
 * requests a follower from TraficFactory with the path's tags, starts it at the first waypoint
 * with a random speed and picks a new random delay. Followers leave through removeFollower or
 * passFollowerTo and arrive through receiveFollower, which keep the on-path count in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathTF : PathBase
{
	public LOOP_TYPE m_eLoop;

	public bool m_bBackAndForth;
	public int m_iMaxFollowersOnPath = 10;
	/// <summary>
	/// -1 means no limit on the total number spawned; 0 spawns nothing.
	/// </summary>
	public int m_iFollowersToPop = -1;

	/// <summary>
	/// -1 makes the first delay random like the later ones.
	/// </summary>
	public float m_fStartDelay = -1f;
	
	public List<int> m_lstTags;
	public Vector2 m_v2fSpeedRange;
	public Vector2 m_v2fSpawnDelayRange;

	private int m_iCurFollowersOnPath;
	private int m_iPoppedFollowers;

	private float m_fCurSpawnDelay;
	private float m_fSpawnTimer;

	protected GameObject m_goFollowersContainer;
	private List<GameObject> m_lstFollowers;

    protected override void onStartBegin()
    {
		buildPath();
	}

    protected override void onStartEnd()
    {
		if (m_lstWayPoints != null && m_lstWayPoints.Count > 0)
		{
			m_iCurFollowersOnPath = m_iPoppedFollowers = 0;

			m_lstFollowers = new List<GameObject>();

			createFollowersContainer();

			setSpawnDelay(m_fStartDelay);
			buildPath();

			if (m_iMaxFollowersOnPath > 0 && m_iFollowersToPop != 0 && (m_lstTags == null || m_lstTags.Count == 0))
			{
				Debug.LogWarning("PathTF.cs (Start) on gameobject '" + gameObject.name + "' : It seems that you are willing to pop units on this path but there is not unit tags assigned. This path won't pop anything.");
			}
		}
		else
		{
			// Disabling here also stops PathBase.Start from warming a path with no waypoints.
			enabled = false;
		}
	}

    protected override void onFixedUpdateBegin()
    {
		// The total limit is checked first, then the number currently on the path.
		if (m_iFollowersToPop == -1 || m_iPoppedFollowers < m_iFollowersToPop)
		{
			if (m_iCurFollowersOnPath < m_iMaxFollowersOnPath)
			{
				m_fSpawnTimer += Time.deltaTime;
				if (m_fSpawnTimer >= m_fCurSpawnDelay)
				{
					addFollower();
					setSpawnDelay(-1f);

					m_fSpawnTimer = 0f;
				}
			}
		}
	}
    protected override void onFixedUpdateEnd()
    {
		
	}




	private void createFollowersContainer()
	{
		Transform _trFollowersContainer = transform.Find("Followers");
		if (_trFollowersContainer != null)
		{
			m_goFollowersContainer = _trFollowersContainer.gameObject;
		}
		else if (m_goFollowersContainer == null)
		{
			m_goFollowersContainer = new GameObject("Followers");
			m_goFollowersContainer.transform.parent = transform;
		}
	}

	public void addFollower()
	{
		GameObject _goFollower = TraficFactory.getFollower(m_lstTags);
		if (_goFollower != null)
		{
			m_iCurFollowersOnPath++;
			m_iPoppedFollowers++;

			// startFollower must run before the reparenting: on a new follower it creates the
			// container that becomes the follower's parent, and that container is what goes under
			// "Followers" and is tracked. A follower started during warm-up gets the remaining
			// warm time to catch up.
			_goFollower.GetComponentInChildren<Follower>().startFollower(this, m_lstWayPoints[0].transform.position, Random.Range(m_v2fSpeedRange.x, m_v2fSpeedRange.y), m_fRemainingWarmTime);
			_goFollower.transform.parent.parent = m_goFollowersContainer.transform;
			m_lstFollowers.Add(_goFollower.transform.parent.gameObject);
		}
	}

	public void passFollowerTo(GameObject _goFollowerContainer, PathTF _scrDestination)
	{
		if (_goFollowerContainer != null && _scrDestination != null)
		{
			removeFollower(_goFollowerContainer);
			_scrDestination.receiveFollower(_goFollowerContainer);
		}
	}

	public void receiveFollower(GameObject _goFollowerContainer)
	{
		if (_goFollowerContainer)
		{
			Follower _scrFollower = _goFollowerContainer.GetComponentInChildren<Follower>();
			if (_scrFollower != null)
			{
				m_iCurFollowersOnPath++;
				_goFollowerContainer.transform.parent = m_goFollowersContainer.transform;
				// Child 1 of the container is the lead, so the follower takes up the new path from
				// where its lead was.
				_scrFollower.startFollower(this, _goFollowerContainer.transform.GetChild(1).position, Random.Range(m_v2fSpeedRange.x, m_v2fSpeedRange.y));
			}
			else
			{
				Debug.LogError("PathTF.cs (receiveFollower) on gameobject '" + gameObject.name + " : The given follower (" + _goFollowerContainer.name + ") has no Follower script.");
			}
		}
	}

	public void removeFollower(GameObject _goToRemove)
	{
		if (_goToRemove)
		{
			m_lstFollowers.Remove(_goToRemove);
			// Decremented whenever a non-null object is given, freeing a slot for the next spawn.
			m_iCurFollowersOnPath--;
		}
	}

	public int getPoppedFollowers()
	{
		return m_iPoppedFollowers;
	}



	private void setSpawnDelay(float _fDelay = -1f)
	{
		if (_fDelay == -1f)
		{
			// Random.Range with floats returns a value between the two limits, both included.
			_fDelay = Random.Range(m_v2fSpawnDelayRange.x, m_v2fSpawnDelayRange.y);
		}
		m_fCurSpawnDelay = _fDelay;
	}
}
