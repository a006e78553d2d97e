/*
 * Spins the object every frame by the set degrees per second about its local X, then Y, then Z
 * axes; an axis with a zero rate is skipped.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
	private Quaternion m_quatTempValue;

	public float m_fAxisXRotationBySecond = 1f;
	public float m_fAxisYRotationBySecond = 1f;
	public float m_fAxisZRotationBySecond = 1f;

	void Update()
	{
		if (m_fAxisXRotationBySecond != 0f)
		{
			// Multiplying on the right applies the turn in local space.
			transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * m_fAxisXRotationBySecond, Vector3.right);
		}
		
		if (m_fAxisYRotationBySecond != 0f)
		{
			transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * m_fAxisYRotationBySecond, Vector3.up);
		}

		if (m_fAxisZRotationBySecond != 0f)
		{
			transform.rotation *= Quaternion.AngleAxis(Time.deltaTime * m_fAxisZRotationBySecond, Vector3.forward);
		}
	}
}
