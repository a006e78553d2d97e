// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject.
// Plain: only what src/ and the host use; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_bDestroyed;
		private string m_strName = "";
		private static int ms_iNextId = 1;
		private readonly int m_iId = ms_iNextId++;

		public virtual string name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public int GetInstanceID()
		{
			return m_iId;
		}

		// Unity's "fake null": a destroyed object equals null.
		internal static bool IsAlive(Object _o)
		{
			return !ReferenceEquals(_o, null) && !_o.m_bDestroyed;
		}

		public static bool operator ==(Object _a, Object _b)
		{
			bool bA = IsAlive(_a), bB = IsAlive(_b);
			if (!bA || !bB)
				return bA == bB;
			return ReferenceEquals(_a, _b);
		}

		public static bool operator !=(Object _a, Object _b)
		{
			return !(_a == _b);
		}

		public static implicit operator bool(Object _o)
		{
			return IsAlive(_o);
		}

		public override bool Equals(object _o)
		{
			if (_o == null)
				return !IsAlive(this);
			return ReferenceEquals(this, _o);
		}

		public override int GetHashCode()
		{
			return m_iId;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		public static T Instantiate<T>(T _original) where T : Object
		{
			return (T)Cloner.Clone(_original, null);
		}

		public static void Destroy(Object _o)
		{
			if (IsAlive(_o))
				Engine.ms_lstToDestroy.Add(_o);
		}

		public static void DestroyImmediate(Object _o)
		{
			Engine.DestroyNow(_o);
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> lst = new List<T>();
			foreach (GameObject go in GameObject.ms_lstAll.ToArray())
			{
				if (!go.activeInHierarchy)
					continue;
				if (go is T)
					lst.Add((T)(Object)go);
				foreach (Component c in go.m_lstComponents)
					if (c is T)
						lst.Add((T)(Object)c);
			}
			return lst.ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject m_goOwner;

		public GameObject gameObject { get { return m_goOwner; } }
		public Transform transform { get { return m_goOwner.transform; } }

		public override string name
		{
			get { return m_goOwner != null ? m_goOwner.name : base.name; }
			set { m_goOwner.name = value; }
		}

		public string tag
		{
			get { return m_goOwner.tag; }
			set { m_goOwner.tag = value; }
		}

		public bool CompareTag(string _strTag)
		{
			// An undefined tag just gives false here; Unity checks that the tag is defined and
			// reports an error if it is not.
			return m_goOwner.tag == _strTag;
		}

		public T GetComponent<T>() { return m_goOwner.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_goOwner.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool _bIncludeInactive = false) { return m_goOwner.GetComponentInChildren<T>(_bIncludeInactive); }
		public T[] GetComponentsInChildren<T>(bool _bIncludeInactive = false) { return m_goOwner.GetComponentsInChildren<T>(_bIncludeInactive); }
	}

	public class Behaviour : Component
	{
		private bool m_bEnabled = true;

		public bool enabled
		{
			get { return m_bEnabled; }
			set
			{
				if (m_bEnabled == value)
					return;
				m_bEnabled = value;
				if (m_goOwner != null && m_goOwner.activeInHierarchy && !Engine.ms_bLoading)
				{
					if (value)
					{
						Engine.Awaken(this);
						Engine.CallMessage(this, "OnEnable");
					}
					else
					{
						Engine.CallMessage(this, "OnDisable");
					}
				}
			}
		}

		public bool isActiveAndEnabled
		{
			get { return m_bEnabled && m_goOwner != null && m_goOwner.activeInHierarchy; }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> m_lstCoroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator _routine)
		{
			Coroutine co = new Coroutine(this, _routine);
			m_lstCoroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine co in m_lstCoroutines)
				co.m_bDone = true;
			m_lstCoroutines.Clear();
		}
	}

	public sealed class GameObject : Object
	{
		// Every live object of the scene, in creation order.
		internal static readonly List<GameObject> ms_lstAll = new List<GameObject>();

		internal readonly List<Component> m_lstComponents = new List<Component>();
		internal bool m_bActiveSelf = true;
		private Transform m_transform;

		/// <summary>
		/// Any string is accepted as a tag here; Unity throws when a tag is set that is not defined
		/// in the project's tag list.
		/// </summary>
		public string tag = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
		/// </summary>
		public int layer;

		public GameObject(string _strName, params Type[] _types)
		{
			name = _strName;
			ms_lstAll.Add(this);
			bool bRect = _types != null && _types.Contains(typeof(RectTransform));
			m_transform = bRect ? new RectTransform() : new Transform();
			Attach(m_transform);
			if (_types != null)
				foreach (Type t in _types)
					if (t != typeof(Transform) && t != typeof(RectTransform))
						AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return m_bActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_bDestroyed)
					return false;
				for (Transform t = m_transform; t != null; t = t.parent)
					if (!t.gameObject.m_bActiveSelf)
						return false;
				return true;
			}
		}

		public bool CompareTag(string _strTag)
		{
			return tag == _strTag;
		}

		public void SetActive(bool _bValue)
		{
			if (m_bActiveSelf == _bValue)
				return;
			bool bParentActive = m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy;
			m_bActiveSelf = _bValue;
			if (bParentActive && !Engine.ms_bLoading)
				Engine.ActivationChanged(this, _bValue);
		}

		internal void Attach(Component _c)
		{
			_c.m_goOwner = this;
			m_lstComponents.Add(_c);
		}

		internal void ReplaceTransform(Transform _new)
		{
			Transform old = m_transform;
			_new.TakePlaceOf(old);
			m_lstComponents[m_lstComponents.IndexOf(old)] = _new;
			_new.m_goOwner = this;
			m_transform = _new;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type _type)
		{
			foreach (RequireComponent req in _type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type) == null)
					AddComponent(req.m_Type);
			if (_type == typeof(RectTransform))
			{
				if (!(m_transform is RectTransform))
					ReplaceTransform(new RectTransform());
				return m_transform;
			}
			Component c = (Component)Activator.CreateInstance(_type, true);
			Attach(c);
			if (activeInHierarchy && !Engine.ms_bLoading)
			{
				Engine.Awaken(c);
				if (c is Behaviour && ((Behaviour)c).enabled)
					Engine.CallMessage(c, "OnEnable");
			}
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_lstComponents)
				if (c is T && IsAlive(c))
					return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type _type)
		{
			foreach (Component c in m_lstComponents)
				if (_type.IsInstanceOfType(c) && IsAlive(c))
					return c;
			return null;
		}

		public Component GetComponent(string _strType)
		{
			foreach (Component c in m_lstComponents)
				if (c.GetType().Name == _strType && IsAlive(c))
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			return m_lstComponents.Where(c => c is T && IsAlive(c)).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>(bool _bIncludeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(_bIncludeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool _bIncludeInactive = false)
		{
			List<T> lst = new List<T>();
			CollectInChildren(this, _bIncludeInactive, lst);
			return lst.ToArray();
		}

		private static void CollectInChildren<T>(GameObject _go, bool _bIncludeInactive, List<T> _lst)
		{
			if (!_bIncludeInactive && !_go.activeInHierarchy)
				return;
			_lst.AddRange(_go.GetComponents<T>());
			foreach (Transform child in _go.transform.m_lstChildren)
				CollectInChildren(child.gameObject, _bIncludeInactive, _lst);
		}

		public void SendMessage(string _strMethod, object _value = null, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
		{
			if (!activeInHierarchy)
				return;
			bool bReceived = false;
			foreach (Component c in m_lstComponents.ToArray())
				if (c is MonoBehaviour && IsAlive(c))
					bReceived |= Engine.CallMessage(c, _strMethod, _value, true);
			if (!bReceived && _options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + _strMethod + " has no receiver!");
		}

		public void SendMessage(string _strMethod, SendMessageOptions _options)
		{
			SendMessage(_strMethod, null, _options);
		}

		public static GameObject Find(string _strName)
		{
			string[] path = _strName.Trim('/').Split('/');
			bool bRooted = _strName.StartsWith("/");
			foreach (GameObject go in ms_lstAll)
				if (!go.m_bDestroyed && go.activeInHierarchy && go.MatchesPath(path, bRooted))
					return go;
			return null;
		}

		// Whether its name, then its parents' names, are the path's parts from the last one
		// (_bRooted: the first part is a root object).
		internal bool MatchesPath(string[] _path, bool _bRooted = false)
		{
			Transform t = m_transform;
			for (int i = _path.Length - 1; i >= 0; i--, t = t.parent)
				if (t == null || t.name != _path[i])
					return false;
			return !_bRooted || t == null;
		}

		public static GameObject[] FindGameObjectsWithTag(string _strTag)
		{
			return ms_lstAll.Where(go => !go.m_bDestroyed && go.tag == _strTag && go.activeInHierarchy).ToArray();
		}

		public static GameObject CreatePrimitive(PrimitiveType _type)
		{
			GameObject go = new GameObject(_type.ToString());
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			// Every primitive gets a BoxCollider here; Unity gives a BoxCollider only to a cube, a
			// SphereCollider to a sphere, a CapsuleCollider to a capsule or cylinder, and a
			// MeshCollider to a plane or quad.
			go.AddComponent<BoxCollider>();
			return go;
		}
	}
}
