/*
 * Moves an object along a PathTF by chasing an invisible lead. buildFollower puts the follower and
 * a "Lead" object under a new container. Each physics step, moveLead first advances the lead
 * toward the next waypoint at base speed, then moveFollower steers the follower after it, slowing
 * when close and speeding up when far. Both steps run only once startFollower has set
 * m_bFollowerOK. getDestination advances the waypoint index and, at the end of a path, hands the
 * container to a fork, loops, reverses or destroys the follower.
 */
using UnityEngine;

public class Follower : Entity
{
	public bool m_bGetAutomaticHeight;
	public bool m_bRandomizeSameColor;
	/// <summary>
	/// The follower becomes child 0 and the lead child 1 of the container; PathTF.receiveFollower
	/// relies on that order to read the lead position.
	/// </summary>
	public virtual void buildFollower()
	{
		m_goContainer = new GameObject("Follower_" + gameObject.name);
		transform.parent = m_goContainer.transform;
		
		m_goLead = new GameObject("Lead");
		m_goLead.transform.parent = m_goContainer.transform;
	}

	protected override void onStartBegin()
	{
		// Runs once per object; the offset is half the rendered height, so the pivot sits that far
		// above each waypoint.
		if (!m_bHeightComputed && m_bGetAutomaticHeight)
		{
			computeOffsetHeight();
			m_bHeightComputed = true;
		}
		
		randomizeMaterialsColor();
	}

	protected override void onStartEnd() { }
	protected override void onUpdateBegin() { }
	protected override void onUpdateEnd() { }

	protected override void onFixedUpdateBegin()
	{
		if (m_bFollowerOK)
		{
			moveLead();
		}
	}

	protected override void onFixedUpdateEnd()
	{
		if (m_bFollowerOK)
		{
			moveFollower();
			base.lookAt(m_goLead.transform.position, m_bConstrainY);
		}
	}
	protected override void onGUIEventBegin() { }
	protected override void onGUIEventEnd() { }


	private void randomizeMaterialsColor()
	{
		randomizeMaterialsColor(transform, new Color(Random.value, Random.value, Random.value, 1f));
	}

	private void randomizeMaterialsColor(Transform _trsToCheck, Color _colUniformColor)
	{
		Transform _trSubTransform = null;
		for (int i = 0; i < _trsToCheck.childCount; i++)
		{
			_trSubTransform = _trsToCheck.GetChild(i);
			// Only descendants are examined, not this transform itself; reading material gives
			// each renderer its own material instance.
			if (_trSubTransform != null && _trSubTransform.GetComponent<Renderer>() != null && _trSubTransform.tag == "TFRandomizeMat")
			{
                _trSubTransform.GetComponent<Renderer>().material.color = m_bRandomizeSameColor ? _colUniformColor : new Color(Random.value, Random.value, Random.value, 1f);
			}
			randomizeMaterialsColor(_trSubTransform, _colUniformColor);
		}
	}

	public virtual void startFollower(PathTF _scrOwner, Vector3 _v3fStartPos, float _fSpeed, float _fWarmTime = 0f)
	{
		if (_scrOwner != null && _fSpeed > 0f)
		{
			initEntity(_fSpeed);
			// First start: build the hierarchy and place the follower at the start point plus the
			// pivot offset. The waypoint index starts at 0, so getDestination moves it to 1 and
			// the first target is the second waypoint.
			if (m_scrOwner == null)
			{
				buildFollower();
				m_scrOwner = _scrOwner;
				transform.position = m_v3fPrevWayPointPosition = _v3fStartPos + m_v3fPivotOffset;
				getDestination();
                
				Vector3 _v3PathVector = m_v3fNextWayPointPosition - m_v3fPrevWayPointPosition;
				Vector3 _v3DestToLead = m_v3fPrevWayPointPosition + (_v3PathVector.normalized * m_fSlowingDistance);
				Vector3 _v3StartToLead = _v3DestToLead - m_v3fPrevWayPointPosition;

				// The lead goes one slowing distance ahead along the first segment, or onto the
				// next waypoint when the segment is shorter. For example, a segment of length 3
				// with a slowing distance of 5 puts it on the waypoint.
				m_goLead.transform.position = _v3StartToLead.sqrMagnitude < _v3PathVector.sqrMagnitude ? _v3DestToLead : m_v3fNextWayPointPosition;
				lookAt(m_v3fNextWayPointPosition, m_bConstrainY);

				m_bFollowerOK = true;
			}
			else
			{
				// Already running, as when passed from another path through a fork: index -1 and
				// next set to the given start make getDestination target waypoint 0 of the new
				// path, with the old position as the previous point.
				m_scrOwner = _scrOwner;
				m_iWayPointIndex = -1;
				m_v3fNextWayPointPosition = _v3fStartPos;
				getDestination();
			}

			warm(_fWarmTime);
		}
		else
		{
			Debug.LogError("Follower.cs (startFollower) : Invalid parameters for follower " + gameObject.name + ". Follower will be destroyed.");
			selfDestroy();
		}
	}

	public static void cloneValues(GameObject _goFollowerFrom, GameObject _goFollowerTo)
	{
		if (_goFollowerFrom != null && _goFollowerTo != null)
		{
			Follower _scrFollowerFrom = _goFollowerFrom.GetComponentInChildren<Follower>();
			Follower _scrFollowerTo = _goFollowerTo.GetComponentInChildren<Follower>();
			if (_scrFollowerFrom != null && _scrFollowerTo != null)
			{
				_scrFollowerTo.m_v3fPivotOffset = _scrFollowerFrom.m_v3fPivotOffset;
			}
		}
	}

	private void warm(float _fWarmTime)
	{
		int i = 0;
		// Runs FixedUpdate synchronously to cover the warm time, so a follower spawned during a
		// path's warm-up catches up. For example, 2 s at a delta of 0.02 s gives 100 steps.
		int _iNbLoops = (int)(_fWarmTime / Time.deltaTime);
		for (; i < _iNbLoops; i++)
		{
			FixedUpdate();
		}
	}

	public PathTF getOwner() { return m_scrOwner; }

	protected virtual void moveLead()
	{
		m_v3fTargetVector = m_v3fNextWayPointPosition - m_goLead.transform.position;
		// The lead switches target once close enough. With a slowing distance of 5 the threshold
		// is 25 * 0.002 = 0.05 squared, about 0.22 units.
		if (m_v3fTargetVector.sqrMagnitude > m_fSquaredSlowingDistance * 0.002f)
		{
			m_goLead.transform.position += (m_v3fTargetVector.normalized * (m_fBaseSpeed * Time.deltaTime));
		}
		else
		{
			getDestination();
		}
	}

	protected virtual void moveFollower()
	{
		m_v3fTargetVector = m_goLead.transform.position - transform.position;
		// Distance is measured on the horizontal plane only, so height differences do not affect
		// speed.
		m_v3fTargetVector.y = 0f;
		if (m_v3fTargetVector.sqrMagnitude < m_fSquaredSlowingDistance)
		{
			// Inside the slowing distance the speed is multiplied by the down ratio (0.95 by
			// default); outside it, by the up ratio (1.05). Either way it is clamped to the min
			// and max from initEntity.
			m_fCurSpeed *= m_fSpeedDownRatio;
			m_fCurSpeed = m_fCurSpeed < m_fMinSpeed ? m_fMinSpeed : m_fCurSpeed;
		}
		else
		{
			m_fCurSpeed *= m_fSpeedUpRatio;
			m_fCurSpeed = m_fCurSpeed < m_fMaxSpeed ? m_fCurSpeed : m_fMaxSpeed;
		}

		// The new heading blends the raw offset, weighted by the rotation speed, with the current
		// forward. With base speed 10 that is 0.05 of the offset plus 0.95 of forward, which gives
		// gradual turns.
		m_v3fTargetVector = (m_v3fTargetVector * m_fRotationSpeed) + transform.forward * (1f - m_fRotationSpeed);
		lookAt(transform.position + m_v3fTargetVector, m_bConstrainY);
		transform.position += (m_v3fTargetVector.normalized * (m_fCurSpeed * Time.deltaTime));
	}

	protected virtual void getDestination()
	{
		m_iWayPointIndex += m_bDirection ? 1 : -1;
		if (m_bDirection && m_iWayPointIndex < m_scrOwner.count() || !m_bDirection && m_iWayPointIndex >= 0)
		{
			// Before the follower is running, previous keeps the start position set by
			// startFollower.
			if (m_bFollowerOK)
			{
				m_v3fPrevWayPointPosition = m_v3fNextWayPointPosition;
			}

			m_v3fNextWayPointPosition = m_scrOwner.getWayPoint(m_iWayPointIndex).transform.position + m_v3fPivotOffset;
		}
		else if (m_scrOwner.m_bUseForks)
		{
			// Reached past the last waypoint going forward or before the first going backward.
			// Forks take priority over looping and back-and-forth.
			PathTF _scrPathFork = (PathTF)m_scrOwner.pickFork();
			if (_scrPathFork != null)
			{
				m_scrOwner.passFollowerTo(m_goContainer, _scrPathFork);
			}
			else
			{
				Debug.LogError("Follower.cs (getDestination) on gameobject '" + gameObject.name + " : No fork returned when trying to pick one. Follower will be destroyed.");
				selfDestroy();
			}
		}
		else
		{
			// Without a soft loop, the follower is destroyed at the end unless it is moving
			// forward on a back-and-forth path.
			if (m_scrOwner.m_eLoop != LOOP_TYPE.SOFT_LOOP && (!m_scrOwner.m_bBackAndForth || !m_bDirection))
			{
				selfDestroy();
			}
			else
			{
				// A soft loop restarts from waypoint 0, or from waypoint 1 going forward on a
				// back-and-forth path, since the follower has just come back to waypoint 0.
				if (m_scrOwner.m_eLoop == LOOP_TYPE.SOFT_LOOP && (!m_scrOwner.m_bBackAndForth || !m_bDirection))
				{
					if (m_scrOwner.m_bBackAndForth)
					{
						m_iWayPointIndex = 1;
						m_bDirection = true;
					}
					else
					{
						m_iWayPointIndex = 0;
					}

					m_v3fPrevWayPointPosition = m_v3fNextWayPointPosition;
					m_v3fNextWayPointPosition = m_scrOwner.getWayPoint(m_iWayPointIndex).transform.position + m_v3fPivotOffset;
				}
				else if (m_scrOwner.m_bBackAndForth)
				{
					// Forward end of a back-and-forth path: direction flips and index becomes
					// count - 1. The next decrement targets count - 2, the waypoint just left,
					// whose position the swap already puts in next.
					m_bDirection = false;
					m_iWayPointIndex--;
					Vector3 _v3fTMP = m_v3fPrevWayPointPosition;
					m_v3fPrevWayPointPosition = m_v3fNextWayPointPosition;
					m_v3fNextWayPointPosition = _v3fTMP;
				}
			}
		}

		m_fLeadMoveRatio = 0f;
		m_fSegmentMagnitude = (m_v3fNextWayPointPosition - m_v3fPrevWayPointPosition).magnitude;
	}

	protected virtual void selfDestroy()
	{
		if (m_scrOwner != null)
		{
			// Unregisters from the owner's on-path count, which frees a slot for the owner's next
			// spawn.
			m_scrOwner.removeFollower(gameObject);
		}
		GameObject.Destroy(gameObject);
	}

	public virtual void setOffsetHeight(float _fYOffset)
	{
		m_v3fPivotOffset = new Vector3(0f, _fYOffset, 0f);
	}

	protected void computeOffsetHeight()
	{
		// Uses half the height of the combined bounds from getBounds.
		setOffsetHeight(getBounds().extents.y);
	}

	// = Vars ==========================================================================
	// ===================================================================== Vars =========
	protected bool m_bFollowerOK;

	protected int m_iWayPointIndex;
	protected float m_fSegmentMagnitude;
	protected float m_fLeadMoveRatio;

	protected Vector3 m_v3fPrevWayPointPosition;
	protected Vector3 m_v3fNextWayPointPosition;
	protected Vector3 m_v3fTargetVector;

	protected PathTF m_scrOwner;
	protected GameObject m_goLead;
	protected GameObject m_goContainer;
	
	protected bool m_bDirection = true;

	public Vector3 m_v3fPivotOffset = Vector3.zero;

	private bool m_bHeightComputed;
}
