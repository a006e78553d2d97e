using UnityEngine;

[System.Serializable]
public class TransformOpsValues
{
	public float m_fOffset;
	public float m_fDuration;
	public bool m_bBackAndForth;
	public bool m_bLoop;
	
	public TransformOpsValues(float _fOffset = 0, float _fDuration = 0, bool _bLoop = false, bool _bBackAndForth = false)
	{
		m_fOffset = _fOffset;
		m_fDuration = _fDuration;
		m_bLoop = _bLoop;
		m_bBackAndForth = _bBackAndForth;
	}
}

[System.Serializable]
public class TransformOpsValuesRange : TransformOpsValues
{
	public float m_fOffsetMax;
	public bool m_bRandomize;
	
	public TransformOpsValuesRange(float _fOffset = 0, float _fOffsetMax = 0, float _fDuration = 0, bool _bLoop = false, bool _bBackAndForth = false, bool _bRandomize = false):
		base(_fOffset, _fDuration, _bLoop, _bBackAndForth)
	{
		m_fOffsetMax = _fOffsetMax;
		m_bRandomize = _bRandomize;
	}
}

public class Scale : MonoBehaviour
{
	
	public TransformOpsValues m_Scale_X; //Scaling X INFO
	public TransformOpsValues m_Scade_Y; //Scaling Y INFO
	public TransformOpsValues m_Scale_Z; //Scaling Z INFO
	
	private bool m_bMustScaleX;
	private bool m_bMustScaleY;
	private bool m_bMustScaleZ;
	
	private bool m_bDirX = true; //Direction at start is 1->2
	private bool m_bDirY = true; //Direction at start is 1->2
	private bool m_bDirZ = true; //Direction at start is 1->2
	
	private float m_fTimerX;
	private float m_fRatioX;
	
	private float m_fTimerY;
	private float m_fRatioY;
	
	private float m_fTimerZ;
	private float m_fRatioZ;
	
	private float m_fComputedOffset;
	private Vector3 m_v3fOriginalOBjectScale;
	private Vector3 m_v3fObjectOffset;
	// Use this for initialization
	void Start ()
	{
		m_v3fOriginalOBjectScale = transform.localScale;
		m_bMustScaleX = !(m_Scale_X.m_fOffset == 0.0f);
		m_bMustScaleY = !(m_Scade_Y.m_fOffset == 0.0f);
		m_bMustScaleZ = !(m_Scale_Z.m_fOffset == 0.0f);
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_v3fObjectOffset = Vector3.zero;
		m_v3fObjectOffset.x = computeXScaling ();
		m_v3fObjectOffset.y = computeYScaling ();
		m_v3fObjectOffset.z = computeZScaling ();
		transform.localScale  = m_v3fObjectOffset;
	}
	
	float computeXScaling ()
	{
		m_fComputedOffset = transform.localScale.x; 
		if (m_bMustScaleX)
		{
			m_fTimerX += Time.deltaTime;
			m_fRatioX = m_fTimerX / m_Scale_X.m_fDuration;
			
			if (m_fRatioX >= 1.0f)
			{
				m_fRatioX = 1.0f;
				if (m_bDirX) //If we were going forward
				{
					if (m_Scale_X.m_bBackAndForth)
					{
						m_bDirX = false; //go backward and re-init timer
						m_fTimerX = 0.0f;
						m_fRatioX = 0.0f;
					}
					else if (m_Scale_X.m_bLoop)
					{
						m_fTimerX = 0.0f; //re-init timer but keep going forward
					}
					else if (!m_Scale_X.m_bLoop && !m_Scale_X.m_bBackAndForth) //classic 1-2 but not looping
					{
						m_bMustScaleX = false; //End of animation
					}
				}
				else //If we were going backward
				{
					if (m_Scale_X.m_bLoop)
					{
						m_bDirX = true; //Go again forward
						m_fTimerX = 0.0f;
						m_fRatioX = 0.0f;
					}
					else
					{
						m_bMustScaleX = false; //End of animation
					}
				}
			}
			
			if (m_bDirX) //Forward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectScale.x, m_v3fOriginalOBjectScale.x + m_Scale_X.m_fOffset, m_fRatioX);
			}
			else //Backward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectScale.x + m_Scale_X.m_fOffset, m_v3fOriginalOBjectScale.x, m_fRatioX);
			}
		}
		
		return m_fComputedOffset;
	}
	
	float computeYScaling ()
	{
		m_fComputedOffset = transform.localScale.y; 
		if (m_bMustScaleY)
		{
			m_fTimerY += Time.deltaTime;
			m_fRatioY = m_fTimerY / m_Scade_Y.m_fDuration;
			
			if (m_fRatioY >= 1.0f)
			{
				m_fRatioY = 1.0f;
				if (m_bDirY) //If we were going forward
				{
					if (m_Scade_Y.m_bBackAndForth)
					{
						m_bDirY = false; //go backward and re-init timer
						m_fTimerY = 0.0f;
						m_fRatioY = 0.0f;
					}
					else if (m_Scade_Y.m_bLoop)
					{
						m_fTimerY = 0.0f; //re-init timer but keep going forward
					}
					else if (!m_Scade_Y.m_bLoop && !m_Scade_Y.m_bBackAndForth) //classic 1-2 but not looping
					{
						m_bMustScaleY = false; //End of animation
					}
				}
				else //If we were going backward
				{
					if (m_Scade_Y.m_bLoop)
					{
						m_bDirY = true; //Go again forward
						m_fTimerY = 0.0f;
						m_fRatioY = 0.0f;
					}
					else
					{
						m_bMustScaleY = false; //End of animation
					}
				}
			}
			
			if (m_bDirY) //Forward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectScale.y, m_v3fOriginalOBjectScale.y + m_Scade_Y.m_fOffset, m_fRatioY);
			}
			else //Backward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectScale.y + m_Scade_Y.m_fOffset, m_v3fOriginalOBjectScale.y, m_fRatioY);
			}
		}
		
		return m_fComputedOffset;
	}
	
	float computeZScaling ()
	{
		m_fComputedOffset = transform.localScale.z; 
		if (m_bMustScaleZ)
		{
			m_fTimerZ += Time.deltaTime;
			m_fRatioZ = m_fTimerZ / m_Scale_Z.m_fDuration;
			
			if (m_fRatioZ >= 1.0f)
			{
				m_fRatioZ = 1.0f;
				if (m_bDirZ) //If we were going forward
				{
					if (m_Scale_Z.m_bBackAndForth)
					{
						m_bDirZ = false; //go backward and re-init timer
						m_fTimerZ = 0.0f;
						m_fRatioZ = 0.0f;
					}
					else if (m_Scale_Z.m_bLoop)
					{
						m_fTimerZ = 0.0f; //re-init timer but keep going forward
					}
					else if (!m_Scale_Z.m_bLoop && !m_Scale_Z.m_bBackAndForth) //classic 1-2 but not looping
					{
						m_bMustScaleZ = false; //End of animation
					}
				}
				else //If we were going backward
				{
					if (m_Scale_Z.m_bLoop)
					{
						m_bDirZ = true; //Go again forward
						m_fTimerZ = 0.0f;
						m_fRatioZ = 0.0f;
					}
					else
					{
						m_bMustScaleZ = false; //End of animation
					}
				}
			}
			
			if (m_bDirZ) //Forward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectScale.z, m_v3fOriginalOBjectScale.z + m_Scale_Z.m_fOffset, m_fRatioZ);
			}
			else //Backward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectScale.z + m_Scale_Z.m_fOffset, m_v3fOriginalOBjectScale.z, m_fRatioZ);
			}
		}
		
		return m_fComputedOffset;
	}
	
	public void setOriginalScale (Vector3 _v3fOriginalOBjectScale)
	{
		m_v3fOriginalOBjectScale = _v3fOriginalOBjectScale;
	}	
}
