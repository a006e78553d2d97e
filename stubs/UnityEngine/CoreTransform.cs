// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform.
// Plain: only what src/ and the host use; see README.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_lstChildren = new List<Transform>();
		private Vector3 m_vLocalPosition = Vector3.zero;
		private Quaternion m_qLocalRotation = Quaternion.identity;
		private Vector3 m_vLocalScale = Vector3.one;

		// Takes _t's place in the hierarchy (a transform replaced by a RectTransform).
		internal void TakePlaceOf(Transform _t)
		{
			CopyFrom(_t);
			m_parent = _t.m_parent;
			if (m_parent != null)
				m_parent.m_lstChildren[m_parent.m_lstChildren.IndexOf(_t)] = this;
			m_lstChildren.AddRange(_t.m_lstChildren);
			foreach (Transform child in m_lstChildren)
				child.m_parent = this;
		}

		// The local values only.
		internal virtual void CopyFrom(Transform _t)
		{
			m_vLocalPosition = _t.m_vLocalPosition;
			m_qLocalRotation = _t.m_qLocalRotation;
			m_vLocalScale = _t.m_vLocalScale;
		}

		public Vector3 localPosition { get { return m_vLocalPosition; } set { m_vLocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
		public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }

		public Vector3 position
		{
			get { return m_parent == null ? m_vLocalPosition : m_parent.TransformPoint(m_vLocalPosition); }
			set { m_vLocalPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_qLocalRotation : m_parent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_qLocalRotation.eulerAngles; }
			set { m_qLocalRotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get { return m_parent == null ? m_vLocalScale : Vector3.Scale(m_parent.lossyScale, m_vLocalScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public int childCount { get { return m_lstChildren.Count; } }

		public Transform GetChild(int _iIndex)
		{
			return m_lstChildren[_iIndex];
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_lstChildren).GetEnumerator();
		}

		public void SetParent(Transform _parent)
		{
			SetParent(_parent, true);
		}

		public void SetParent(Transform _parent, bool _bWorldPositionStays)
		{
			Vector3 vPos = position;
			Quaternion qRot = rotation;
			Vector3 vScale = lossyScale;
			if (m_parent != null)
				m_parent.m_lstChildren.Remove(this);
			m_parent = _parent;
			if (m_parent != null)
				m_parent.m_lstChildren.Add(this);
			if (_bWorldPositionStays)
			{
				position = vPos;
				rotation = qRot;
				Vector3 vParent = m_parent == null ? Vector3.one : m_parent.lossyScale;
				m_vLocalScale = new Vector3(Div(vScale.x, vParent.x), Div(vScale.y, vParent.y), Div(vScale.z, vParent.z));
			}
		}

		private static float Div(float _a, float _b)
		{
			return _b == 0.0f ? _a : _a / _b;
		}

		public void SetSiblingIndex(int _iIndex)
		{
			// A root transform is left in place here; Unity moves it among the scene's root
			// objects.
			if (m_parent == null)
				return;
			m_parent.m_lstChildren.Remove(this);
			m_parent.m_lstChildren.Insert(System.Math.Clamp(_iIndex, 0, m_parent.m_lstChildren.Count), this);
		}

		// Direct children by name; "A/B" walks down.
		public Transform Find(string _strName)
		{
			Transform t = this;
			foreach (string strPart in _strName.Split('/'))
			{
				Transform found = null;
				foreach (Transform child in t.m_lstChildren)
					if (child.name == strPart)
					{
						found = child;
						break;
					}
				if (found == null)
					return null;
				t = found;
			}
			return t;
		}

		public Vector3 TransformPoint(Vector3 _v)
		{
			Vector3 vLocal = m_vLocalPosition + m_qLocalRotation * Vector3.Scale(m_vLocalScale, _v);
			return m_parent == null ? vLocal : m_parent.TransformPoint(vLocal);
		}

		// The world bounds of a local box: its 8 corners through the transform.
		internal Bounds WorldBounds(Vector3 _vCenter, Vector3 _vExtents)
		{
			Bounds b = new Bounds(TransformPoint(_vCenter), Vector3.zero);
			for (int i = 0; i < 8; i++)
				b.Encapsulate(TransformPoint(_vCenter + new Vector3((i & 1) == 0 ? -_vExtents.x : _vExtents.x,
					(i & 2) == 0 ? -_vExtents.y : _vExtents.y, (i & 4) == 0 ? -_vExtents.z : _vExtents.z)));
			return b;
		}

		public Vector3 InverseTransformPoint(Vector3 _v)
		{
			Vector3 vParent = m_parent == null ? _v : m_parent.InverseTransformPoint(_v);
			Vector3 v = Quaternion.Inverse(m_qLocalRotation) * (vParent - m_vLocalPosition);
			return new Vector3(Div(v.x, m_vLocalScale.x), Div(v.y, m_vLocalScale.y), Div(v.z, m_vLocalScale.z));
		}

		public void Translate(float _x, float _y, float _z, Space _space = Space.Self)
		{
			Vector3 v = new Vector3(_x, _y, _z);
			position += _space == Space.Self ? rotation * v : v;
		}

		public void Rotate(float _x, float _y, float _z, Space _space = Space.Self)
		{
			Rotate(Quaternion.Euler(new Vector3(_x, _y, _z)), _space);
		}

		public void Rotate(Vector3 _vAxis, float _fAngle, Space _space = Space.Self)
		{
			Rotate(Quaternion.AngleAxis(_fAngle, _vAxis), _space);
		}

		private void Rotate(Quaternion _q, Space _space)
		{
			if (_space == Space.Self)
				m_qLocalRotation = m_qLocalRotation * _q;
			else
				rotation = _q * rotation;
		}

		public void RotateAround(Vector3 _vPoint, Vector3 _vAxis, float _fAngle)
		{
			Quaternion q = Quaternion.AngleAxis(_fAngle, _vAxis);
			position = _vPoint + q * (position - _vPoint);
			rotation = q * rotation;
		}

		public void LookAt(Vector3 _vTarget)
		{
			Vector3 vDir = _vTarget - position;
			if (vDir.sqrMagnitude > 0.0f)
				rotation = Quaternion.LookRotation(vDir, Vector3.up);
		}
	}

	// A UI object's transform: its size is kept in sizeDelta (anchors are not modelled).
	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100.0f, 100.0f);
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		internal override void CopyFrom(Transform _t)
		{
			base.CopyFrom(_t);
			RectTransform rt = _t as RectTransform;
			if (rt != null)
			{
				sizeDelta = rt.sizeDelta;
				anchorMin = rt.anchorMin;
				anchorMax = rt.anchorMax;
				pivot = rt.pivot;
			}
		}

		/// <summary>
		/// Here just localPosition's x and y; in Unity it is the pivot's offset from the anchors'
		/// reference point, so the two can differ when the anchors sit apart from the parent's
		/// pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Rect rect
		{
			// The size is sizeDelta alone; Unity adds the parent's size times anchorMax minus
			// anchorMin, so stretched anchors give a larger rect there.
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}
}
