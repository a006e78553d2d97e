using UnityEngine;

public class Translate : MonoBehaviour
{
	public TransformOpsValues m_Translate_X; //translation X INFO
	public TransformOpsValues m_Translate_Y; //translation Y INFO
	public TransformOpsValues m_Translate_Z; //translation Z INFO
	
	private bool m_bMustTranslateX;
	private bool m_bMustTranslateY;
	private bool m_bMustTranslateZ;
	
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
	
	private Vector3 m_v3fOriginalOBjectPos;
	private Vector3 m_v3fObjectOffset;
	
	// Use this for initialization
	void Start ()
	{
		m_v3fOriginalOBjectPos = transform.position;
		m_bMustTranslateX = !(m_Translate_X.m_fOffset == 0.0f);
		m_bMustTranslateY = !(m_Translate_Y.m_fOffset == 0.0f);
		m_bMustTranslateZ = !(m_Translate_Z.m_fOffset == 0.0f);
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		m_v3fObjectOffset = Vector3.zero;
		m_v3fObjectOffset.x = computeXTranslation ();
		m_v3fObjectOffset.y = computeYTranslation ();
		m_v3fObjectOffset.z = computeZTranslation ();
		transform.position = m_v3fObjectOffset;
	}
	
	float computeXTranslation ()
	{
		if (m_bMustTranslateX)
		{
			m_fComputedOffset = 0.0f;
			m_fTimerX += Time.deltaTime;
			m_fRatioX = m_fTimerX / m_Translate_X.m_fDuration;
			
			if (m_fRatioX >= 1.0f)
			{
				m_fRatioX = 1.0f;
				if (m_bDirX) //If we were going forward
				{
					if (m_Translate_X.m_bBackAndForth)
					{
						m_bDirX = false; //go backward and re-init timer
						m_fTimerX = 0.0f;
						m_fRatioX = 0.0f;
					}
					else if (m_Translate_X.m_bLoop)
					{
						m_fTimerX = 0.0f; //re-init timer but keep going forward
					}
					else if (!m_Translate_X.m_bLoop) //classic 1-2 but not looping
					{
						m_bMustTranslateX = false; //End of animation
					}
				}
				else //If we were going backward
				{
					if (m_Translate_X.m_bLoop)
					{
						m_bDirX = true; //Go again forward
						m_fTimerX = 0.0f;
						m_fRatioX = 0.0f;
					}
					else
					{
						m_bMustTranslateX = false; //End of animation
					}
				}
			}
			
			if (m_bDirX) //Forward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectPos.x, m_v3fOriginalOBjectPos.x + m_Translate_X.m_fOffset, m_fRatioX);
			}
			else //Backward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectPos.x + m_Translate_X.m_fOffset, m_v3fOriginalOBjectPos.x, m_fRatioX);
			}
			return  m_fComputedOffset;
		}
		else
		{
			return transform.position.x;
		}
		
	}
	
	float computeYTranslation ()
	{
		if (m_bMustTranslateY)
		{
			m_fComputedOffset = 0.0f;
			m_fTimerY += Time.deltaTime;
			m_fRatioY = m_fTimerY / m_Translate_Y.m_fDuration;
			
			if (m_fRatioY >= 1.0f)
			{
				m_fRatioY = 1.0f;
				if (m_bDirY) //If we were going forward
				{
					if (m_Translate_Y.m_bBackAndForth)
					{
						m_bDirY = false; //go backward and re-init timer
						m_fTimerY = 0.0f;
						m_fRatioY = 0.0f;
					}
					else if (m_Translate_Y.m_bLoop)
					{
						m_fTimerY = 0.0f; //re-init timer but keep going forward
					}
					else if (!m_Translate_Y.m_bLoop) //classic 1-2 but not looping
					{
						m_bMustTranslateY = false; //End of animation
					}
				}
				else //If we were going backward
				{
					if (m_Translate_Y.m_bLoop)
					{
						m_bDirY = true; //Go again forward
						m_fTimerY = 0.0f;
						m_fRatioY = 0.0f;
					}
					else
					{
						m_bMustTranslateY = false; //End of animation
					}
				}
			}
			
			if (m_bDirY) //Forward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectPos.y, m_v3fOriginalOBjectPos.y + m_Translate_Y.m_fOffset, m_fRatioY);
			}
			else //Backward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectPos.y + m_Translate_Y.m_fOffset, m_v3fOriginalOBjectPos.y, m_fRatioY);
			}
			return  m_fComputedOffset;
		}
		else
		{
			return transform.position.y;	
		}
	}
	
	float computeZTranslation ()
	{
		if (m_bMustTranslateZ)
		{
			m_fComputedOffset = 0.0f;
			m_fTimerZ += Time.deltaTime;
			m_fRatioZ = m_fTimerZ / m_Translate_Z.m_fDuration;
			
			if (m_fRatioZ >= 1.0f)
			{
				m_fRatioZ = 1.0f;
				if (m_bDirZ) //If we were going forward
				{
					if (m_Translate_Z.m_bBackAndForth)
					{
						m_bDirZ = false; //go backward and re-init timer
						m_fTimerZ = 0.0f;
						m_fRatioZ = 0.0f;
					}
					else if (m_Translate_Z.m_bLoop)
					{
						m_fTimerZ = 0.0f; //re-init timer but keep going forward
					}
					else if (!m_Translate_Z.m_bLoop) //classic 1-2 but not looping
					{
						m_bMustTranslateZ = false; //End of animation
					}
				}
				else //If we were going backward
				{
					if (m_Translate_Z.m_bLoop)
					{
						m_bDirZ = true; //Go again forward
						m_fTimerZ = 0.0f;
						m_fRatioZ = 0.0f;
					}
					else
					{
						m_bMustTranslateZ = false; //End of animation
					}
				}
			}
			
			if (m_bDirZ) //Forward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectPos.z, m_v3fOriginalOBjectPos.z + m_Translate_Z.m_fOffset, m_fRatioZ);
			}
			else //Backward
			{
				m_fComputedOffset = Mathf.Lerp (m_v3fOriginalOBjectPos.z  + m_Translate_Z.m_fOffset, m_v3fOriginalOBjectPos.z , m_fRatioZ);
			}
			return  m_fComputedOffset;
		}
		else
		{
			return transform.position.z;	
		}
	}
	
	public void setOriginalPos (Vector3 _v3fOriginalOBjectPos)
	{
		m_v3fOriginalOBjectPos = _v3fOriginalOBjectPos;
	}
}
