/*
 * Base MonoBehaviour for moving objects: each Unity callback (Start, Update, FixedUpdate, OnGUI)
 * just calls a Begin hook and then an End hook that subclasses fill in. A subclass calls
 * initEntity with a positive speed to derive the minimum and maximum speeds, the turn rate and the
 * slowing distance from that base speed. Until that call succeeds, m_bEntityOK stays false. lookAt
 * and getBounds are shared helpers for orienting the object and measuring its rendered extent.
 */
using UnityEngine;

public abstract class Entity : MonoBehaviour
{
	public bool m_bConstrainY;

    protected bool m_bEntityOK;
	
	/// <summary>
	/// -1 means unset. Awake records whether the inspector changed it; if not, initSlowingDistance
	/// derives it from the base speed.
	/// </summary>
	public float m_fSlowingDistance = -1f;
	public float m_fMinMaxSpeedRatio = 0.2f;

	protected float m_fBaseSpeed;
	protected float m_fRotationSpeed;

	protected float m_fCurSpeed = -1f;
	protected float m_fSquaredSlowingDistance;

	protected float m_fMinSpeed;
	protected float m_fMaxSpeed;

	protected float m_fSpeedDownRatio = 0.95f;
	protected float m_fSpeedUpRatio = 1.05f;

	protected const float SPEED_ROTATION_RATIO = 0.005f;
	protected const float SLOW_DISTANCE_RATIO = 0.5f;

	private bool m_bSlowingDistanceSet;
	
    protected abstract void onStartBegin();
    protected abstract void onStartEnd();
    protected abstract void onUpdateBegin();
    protected abstract void onUpdateEnd();
    protected abstract void onFixedUpdateBegin();
    protected abstract void onFixedUpdateEnd();
    protected abstract void onGUIEventBegin();
    protected abstract void onGUIEventEnd();



    void Start()
	{
		// Keeps the ratio in 0..1 so the minimum speed computed in initEntity never goes below
		// zero.
		m_fMinMaxSpeedRatio = Mathf.Clamp01(m_fMinMaxSpeedRatio);
		
		onStartBegin();
		onStartEnd();
	}

	void Awake()
	{
		m_bEntityOK = false;
		m_bSlowingDistanceSet = m_fSlowingDistance != -1f;
	}

	void Update()
	{
		onUpdateBegin();
		onUpdateEnd();
	}

	public void FixedUpdate()
	{
		onFixedUpdateBegin();
		onFixedUpdateEnd();
	}

	void OnGUI()
	{
		onGUIEventBegin();
		onGUIEventEnd();
	}



	protected void initEntity(float _fInitSpeed)
	{
		if (_fInitSpeed > 0f)
		{
			m_fBaseSpeed = _fInitSpeed;
			// Only the first successful call resets the current speed; later calls change the
			// limits but keep the speed already built up.
			if (!m_bEntityOK)
			{
				m_fCurSpeed = m_fBaseSpeed;
			}

			// Example: base speed 10 and ratio 0.2 give min 8, max 12 and rotation speed 0.05,
			// plus a slowing distance of 5 (squared 25) when it is unset.
			m_fMinSpeed = m_fBaseSpeed - (m_fBaseSpeed * m_fMinMaxSpeedRatio);
			m_fMaxSpeed = m_fBaseSpeed + (m_fBaseSpeed * m_fMinMaxSpeedRatio);
			m_fRotationSpeed = m_fBaseSpeed * SPEED_ROTATION_RATIO;

			initSlowingDistance();

			m_bEntityOK = true;
		}
		else
		{
			Debug.LogWarning("Entity.cs (initEntity) on gameobject '" + gameObject.name + "' : Invalid speed value.");
		}
	}

	private void initSlowingDistance()
	{
		if (!m_bSlowingDistanceSet)
		{
			m_fSlowingDistance = m_fBaseSpeed * SLOW_DISTANCE_RATIO;
		}
		// Squared so callers can compare it with sqrMagnitude without a square root.
		m_fSquaredSlowingDistance = m_fSlowingDistance * m_fSlowingDistance;
	}



	public float getSquaredSlowingDistance()
	{
		return m_fSquaredSlowingDistance;
	}

	public void setSpeedDownRatio(float _fRatio)
	{
		m_fSpeedDownRatio = Mathf.Clamp01(_fRatio);
	}

	public void setSpeedUpRatio(float _fRatio)
	{
		m_fSpeedUpRatio = Mathf.Max(1f, _fRatio);
	}



	protected Bounds getBounds()
	{
		Bounds _boundsRes;
		if (GetComponent<Renderer>() != null)
		{
			_boundsRes = GetComponent<Renderer>().bounds;
		}
		else
		{
			_boundsRes = new Bounds();
			_boundsRes.center = transform.position;
		}

		Renderer[] _arrRenderers = GetComponentsInChildren<Renderer>();
		for (int _j = 0; _j < _arrRenderers.Length; _j++)
		{
			// Trail renderers are skipped so a trail does not stretch the measured bounds.
			if (_arrRenderers[_j].GetType() != typeof(TrailRenderer))
			{
				_boundsRes.Encapsulate(_arrRenderers[_j].bounds);
			}
		}

		return _boundsRes;
	}

	public void lookAt(Vector3 _v3fToLook, bool _bConstrainY = false)
	{
		Vector3 _v3fSelfPos = transform.position;
		if (_bConstrainY)
		{
			// Flattening both points to y = 0 gives a rotation about the vertical axis only.
			_v3fToLook.y = 0f;
			_v3fSelfPos.y = 0f;
		}

		_v3fToLook -= _v3fSelfPos;
		// Skips the rotation when the target coincides with the position, since a zero look
		// direction has no defined rotation.
		if (_v3fToLook != Vector3.zero)
		{
			transform.rotation = Quaternion.LookRotation(_v3fToLook);
		}
	}
}
