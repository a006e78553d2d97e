// Stand-in for the Unity engine (UnityEngine): the player loop that the host drives (Engine),
// lifecycle messages found by name, coroutines, Destroy, Instantiate's cloning. Plain; see README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Drives a Unity-like player loop for the host: each Frame call advances time, calls lifecycle
	/// messages found by reflection in Unity's order, steps coroutines, sends mouse and trigger
	/// messages and then destroys deferred objects, while Instantiate clones a hierarchy by copying
	/// fields.
	/// </summary>
	public class YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_fSeconds;
		public WaitForSeconds(float _fSeconds) { m_fSeconds = _fSeconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal bool m_bDone;
		internal Func<bool> m_waitUntil;
		internal bool m_bEndOfFrame;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			m_owner = _owner;
			if (_routine != null)
				m_stack.Push(_routine);
			else
				m_bDone = true;
		}

		// Runs the routine until its next yield.
		internal void Step()
		{
			m_waitUntil = null;
			m_bEndOfFrame = false;
			while (!m_bDone)
			{
				if (m_stack.Count == 0 || !Object.IsAlive(m_owner) || !m_owner.gameObject.activeInHierarchy)
				{
					m_bDone = true;
					return;
				}
				IEnumerator it = m_stack.Peek();
				bool bMore;
				try
				{
					bMore = it.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					m_bDone = true;
					return;
				}
				if (m_bDone)
					return;
				if (!bMore)
				{
					m_stack.Pop();
					continue;
				}
				object y = it.Current;
				if (y == null)
					return;
				if (y is WaitForSeconds)
				{
					float fEnd = Time.time + ((WaitForSeconds)y).m_fSeconds;
					m_waitUntil = () => Time.time >= fEnd - 1e-5f;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					m_bEndOfFrame = true;
					return;
				}
				if (y is Coroutine)
				{
					Coroutine other = (Coroutine)y;
					m_waitUntil = () => other.m_bDone;
					return;
				}
				if (y is IEnumerator && !(y is CustomYieldInstruction))
				{
					m_stack.Push((IEnumerator)y);
					continue;
				}
				if (y is CustomYieldInstruction)
				{
					CustomYieldInstruction c = (CustomYieldInstruction)y;
					m_waitUntil = () => !c.keepWaiting;
					return;
				}
				PropertyInfo pDone = y.GetType().GetProperty("isDone");
				if (pDone != null)
				{
					m_waitUntil = () => (bool)pDone.GetValue(y);
					return;
				}
				return;
			}
		}
	}

	// The player loop, driven by the host: build a scene between BeginSceneLoad and EndSceneLoad,
	// then call Frame() once a frame.
	public static class Engine
	{
		/// <summary>
		/// Each Frame advances game time by exactly this step, however much real time has passed,
		/// unlike Unity, where Time.deltaTime follows the real time of the frame.
		/// </summary>
		public const float FRAME_STEP = 1.0f / 30.0f;

		internal static bool ms_bLoading;
		internal static readonly List<Object> ms_lstToDestroy = new List<Object>();
		private static readonly HashSet<Component> ms_setAwoken = new HashSet<Component>();
		private static readonly HashSet<Component> ms_setStarted = new HashSet<Component>();
		private static readonly Dictionary<string, MethodInfo> ms_dicMethods = new Dictionary<string, MethodInfo>();
		private static readonly HashSet<string> ms_setTriggerPairs = new HashSet<string>();
		private static Collider ms_colHover, ms_colPressed;

		// Asked by SceneManager.LoadScene / Application.LoadLevel (a name or an index), done by the host.
		public static object ms_sceneRequest;
		public static bool ms_bQuitRequested;

		// Removes every object, as a scene change does.
		public static void UnloadScene()
		{
			foreach (GameObject go in GameObject.ms_lstAll.ToArray())
				if (go.transform.parent == null)
					DestroyNow(go);
			ms_lstToDestroy.Clear();
			ms_setTriggerPairs.Clear();
			ms_colHover = ms_colPressed = null;
			ms_sceneRequest = null;
		}

		public static void BeginSceneLoad()
		{
			ms_bLoading = true;
		}

		// Awake then OnEnable for each active object of the loaded scene, as Unity does after loading.
		public static void EndSceneLoad()
		{
			ms_bLoading = false;
			foreach (Component c in AllComponents())
				if (c.gameObject.activeInHierarchy && !ms_setAwoken.Contains(c))
				{
					Awaken(c);
					if (c is Behaviour && ((Behaviour)c).enabled)
						CallMessage(c, "OnEnable");
				}
		}

		private static List<Component> AllComponents()
		{
			List<Component> lst = new List<Component>();
			foreach (GameObject go in GameObject.ms_lstAll.ToArray())
				if (!go.m_bDestroyed)
					lst.AddRange(go.m_lstComponents);
			return lst;
		}

		private static IEnumerable<MonoBehaviour> ActiveBehaviours()
		{
			foreach (Component c in AllComponents())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && Object.IsAlive(mb) && mb.isActiveAndEnabled)
					yield return mb;
			}
		}

		// One frame of the player loop.
		public static void Frame()
		{
			Time.Advance(FRAME_STEP);
			RunStarts();
			// FixedUpdate is called exactly once per frame here, unlike Unity, which calls it zero
			// or more times per frame to keep a fixed timestep.
			foreach (MonoBehaviour mb in ActiveBehaviours())
				CallMessage(mb, "FixedUpdate");
			MouseMessages();
			RunStarts();
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (ms_setStarted.Contains(mb))
					CallMessage(mb, "Update");
			RunCoroutines(false);
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (ms_setStarted.Contains(mb))
					CallMessage(mb, "LateUpdate");
			Triggers();
			GUI.BeginFrame();
			// OnGUI is called once per frame, unlike Unity, which calls it several times per
			// frame, once for each GUI event such as layout and repaint.
			foreach (MonoBehaviour mb in ActiveBehaviours())
				CallMessage(mb, "OnGUI");
			GUI.EndFrame();
			RunCoroutines(true);
			foreach (Object o in ms_lstToDestroy.ToArray())
				DestroyNow(o);
			ms_lstToDestroy.Clear();
			Input.EndFrame();
		}

		// Sends OnApplicationQuit to every active behaviour.
		public static void Quit()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				CallMessage(mb, "OnApplicationQuit");
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in ActiveBehaviours())
				if (ms_setAwoken.Contains(mb) && ms_setStarted.Add(mb))
					CallMessage(mb, "Start");
		}

		private static void RunCoroutines(bool _bEndOfFrame)
		{
			foreach (Component c in AllComponents())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.m_lstCoroutines.Count == 0)
					continue;
				foreach (Coroutine co in mb.m_lstCoroutines.ToArray())
				{
					if (co.m_bDone || co.m_bEndOfFrame != _bEndOfFrame)
						continue;
					if (!_bEndOfFrame && co.m_waitUntil != null && !co.m_waitUntil())
						continue;
					co.Step();
				}
				mb.m_lstCoroutines.RemoveAll(co => co.m_bDone);
			}
		}

		// OnMouse* messages to the collider under the pointer, through Camera.main.
		private static void MouseMessages()
		{
			Collider colHit = null;
			Camera cam = Camera.main;
			RaycastHit hit;
			if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit))
				colHit = hit.collider;
			// No OnMouseOver or OnMouseDrag is sent, unlike Unity, which sends them every frame
			// while the pointer is over the collider or dragging it.
			if (colHit != ms_colHover)
			{
				if (ms_colHover != null)
					SendToAll(ms_colHover.gameObject, "OnMouseExit");
				ms_colHover = colHit;
				if (colHit != null)
					SendToAll(colHit.gameObject, "OnMouseEnter");
			}
			if (Input.GetMouseButtonDown(0) && colHit != null)
			{
				ms_colPressed = colHit;
				SendToAll(colHit.gameObject, "OnMouseDown");
			}
			if (Input.GetMouseButtonUp(0) && ms_colPressed != null)
			{
				Collider col = ms_colPressed;
				ms_colPressed = null;
				SendToAll(col.gameObject, "OnMouseUp");
				if (col == colHit)
					SendToAll(col.gameObject, "OnMouseUpAsButton");
			}
		}

		// OnTriggerEnter when a collider starts to overlap a trigger collider.
		private static void Triggers()
		{
			// Only OnTriggerEnter is sent, and no Rigidbody is needed on either side, unlike
			// Unity, which also sends OnTriggerStay and OnTriggerExit and needs a Rigidbody on at
			// least one of the two colliders.
			Collider[] cols = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();
			HashSet<string> setNow = new HashSet<string>();
			foreach (Collider trig in cols)
			{
				if (!trig.isTrigger)
					continue;
				foreach (Collider other in cols)
				{
					if (other == trig || other.gameObject == trig.gameObject || !Overlap(trig.bounds, other.bounds))
						continue;
					string strKey = trig.GetInstanceID() + ":" + other.GetInstanceID();
					setNow.Add(strKey);
					if (ms_setTriggerPairs.Contains(strKey))
						continue;
					SendToAll(trig.gameObject, "OnTriggerEnter", other);
					SendToAll(other.gameObject, "OnTriggerEnter", trig);
				}
			}
			ms_setTriggerPairs.Clear();
			ms_setTriggerPairs.UnionWith(setNow);
		}

		private static bool Overlap(Bounds _a, Bounds _b)
		{
			return _a.min.x <= _b.max.x && _a.max.x >= _b.min.x && _a.min.y <= _b.max.y && _a.max.y >= _b.min.y
				&& _a.min.z <= _b.max.z && _a.max.z >= _b.min.z;
		}

		private static void SendToAll(GameObject _go, string _strMessage, object _arg = null)
		{
			if (!Object.IsAlive(_go) || !_go.activeInHierarchy)
				return;
			foreach (Component c in _go.m_lstComponents.ToArray())
				if (c is MonoBehaviour && ((MonoBehaviour)c).isActiveAndEnabled)
					CallMessage(c, _strMessage, _arg, _arg != null);
		}

		internal static void Awaken(Component _c)
		{
			if (ms_setAwoken.Add(_c))
				CallMessage(_c, "Awake");
		}

		// Calls the message on the component if its class (or a base) declares it, private ones included.
		internal static bool CallMessage(Component _c, string _strName, object _arg = null, bool _bWithArg = false)
		{
			if (!(_c is MonoBehaviour))
				return false;
			Type type = _c.GetType();
			string strKey = type.FullName + "." + _strName;
			MethodInfo mi;
			if (!ms_dicMethods.TryGetValue(strKey, out mi))
			{
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == _strName && m.GetParameters().Length <= 1).OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
				ms_dicMethods[strKey] = mi;
			}
			if (mi == null)
				return false;
			object[] args = mi.GetParameters().Length == 0 ? null : new[] { _bWithArg ? _arg : null };
			try
			{
				object ret = mi.Invoke(_c, args);
				if (ret is IEnumerator)
					((MonoBehaviour)_c).StartCoroutine((IEnumerator)ret);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
			return true;
		}

		// A GameObject's activation changed (and its parent is active): Awake/OnEnable or OnDisable down the hierarchy.
		internal static void ActivationChanged(GameObject _go, bool _bActive)
		{
			if (_bActive && !_go.m_bActiveSelf)
				return;
			foreach (Component c in _go.m_lstComponents.ToArray())
			{
				Behaviour b = c as Behaviour;
				if (_bActive)
				{
					Awaken(c);
					if (b != null && b.enabled)
						CallMessage(c, "OnEnable");
				}
				else
				{
					if (b != null && b.enabled && ms_setAwoken.Contains(c))
						CallMessage(c, "OnDisable");
					if (c is MonoBehaviour)
						((MonoBehaviour)c).StopAllCoroutines();
				}
			}
			foreach (Transform child in _go.transform.m_lstChildren.ToArray())
				if (child.gameObject.m_bActiveSelf)
					ActivationChanged(child.gameObject, _bActive);
		}

		internal static void DestroyNow(Object _o)
		{
			if (!Object.IsAlive(_o))
				return;
			GameObject go = _o as GameObject;
			if (go != null)
			{
				foreach (Transform child in go.transform.m_lstChildren.ToArray())
					DestroyNow(child.gameObject);
				if (go.activeInHierarchy)
					foreach (Component c in go.m_lstComponents.ToArray())
						if (c is Behaviour && ((Behaviour)c).enabled && ms_setAwoken.Contains(c))
							CallMessage(c, "OnDisable");
				foreach (Component c in go.m_lstComponents.ToArray())
				{
					if (ms_setAwoken.Contains(c))
						CallMessage(c, "OnDestroy");
					Forget(c);
				}
				if (go.transform.parent != null)
					go.transform.parent.m_lstChildren.Remove(go.transform);
				go.m_bDestroyed = true;
				GameObject.ms_lstAll.Remove(go);
				return;
			}
			Component comp = _o as Component;
			if (comp != null && !(comp is Transform))
			{
				if (comp is Behaviour && ((Behaviour)comp).isActiveAndEnabled && ms_setAwoken.Contains(comp))
					CallMessage(comp, "OnDisable");
				if (ms_setAwoken.Contains(comp))
					CallMessage(comp, "OnDestroy");
				comp.gameObject.m_lstComponents.Remove(comp);
				Forget(comp);
				return;
			}
			_o.m_bDestroyed = true;
		}

		private static void Forget(Component _c)
		{
			_c.m_bDestroyed = true;
			ms_setAwoken.Remove(_c);
			ms_setStarted.Remove(_c);
			if (_c is MonoBehaviour)
				((MonoBehaviour)_c).StopAllCoroutines();
		}
	}

	// Instantiate: clones a hierarchy; components are made anew and their serialized fields copied,
	// references into the cloned hierarchy pointing at the clones.
	internal static class Cloner
	{
		internal static Object Clone(Object _original, Transform _parent)
		{
			GameObject goSrc = _original as GameObject ?? ((Component)_original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool bLoading = Engine.ms_bLoading;
			Engine.ms_bLoading = true;
			GameObject goClone = CloneTree(goSrc, map);
			goClone.name = goSrc.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map.ToArray())
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields(pair.Key, pair.Value, map);
			if (_parent != null)
				goClone.transform.SetParent(_parent, false);
			Engine.ms_bLoading = bLoading;
			if (!bLoading && goClone.activeInHierarchy)
				Engine.ActivationChanged(goClone, true);
			return map[_original];
		}

		private static GameObject CloneTree(GameObject _src, Dictionary<Object, Object> _map)
		{
			GameObject go = new GameObject(_src.name, _src.transform is RectTransform ? new[] { typeof(RectTransform) } : null);
			_map[_src] = go;
			go.tag = _src.tag;
			go.layer = _src.layer;
			go.m_bActiveSelf = _src.m_bActiveSelf;
			go.transform.CopyFrom(_src.transform);
			_map[_src.transform] = go.transform;
			foreach (Component c in _src.m_lstComponents)
			{
				if (c is Transform || !Object.IsAlive(c))
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				_map[c] = copy;
			}
			foreach (Transform child in _src.transform.m_lstChildren)
			{
				GameObject goChild = CloneTree(child.gameObject, _map);
				goChild.transform.m_parent = go.transform;
				go.transform.m_lstChildren.Add(goChild.transform);
			}
			return go;
		}

		private static void CopyFields(object _src, object _dst, Dictionary<Object, Object> _map)
		{
			bool bEngine = _src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = _src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly && !bEngine)
						continue;
					bool bEngineField = t.Assembly == typeof(Object).Assembly;
					// Private fields of the game's own types are skipped even when marked
					// SerializeField, unlike Unity's Instantiate, which copies them.
					if (!bEngineField && !f.IsPublic)
						continue;
					if (!bEngineField && !IsSerializable(f.FieldType))
						continue;
					f.SetValue(_dst, CopyValue(f.GetValue(_src), _map, bEngineField));
				}
		}

		private static bool IsSerializable(Type _t)
		{
			if (_t.IsPrimitive || _t.IsEnum || _t == typeof(string) || typeof(Object).IsAssignableFrom(_t))
				return true;
			if (_t.IsArray)
				return IsSerializable(_t.GetElementType());
			if (_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(_t.GetGenericArguments()[0]);
			if (_t.Assembly == typeof(Object).Assembly)
				return true;
			return _t.IsDefined(typeof(SerializableAttribute), false) && !_t.IsInterface;
		}

		private static object CopyValue(object _v, Dictionary<Object, Object> _map, bool _bEngine)
		{
			if (_v == null || _v is string || _v.GetType().IsPrimitive || _v.GetType().IsEnum)
				return _v;
			Object o = _v as Object;
			if (!ReferenceEquals(o, null))
			{
				Object mapped;
				return _map.TryGetValue(o, out mapped) ? mapped : o;
			}
			Type t = _v.GetType();
			if (t.IsArray)
			{
				Array src = (Array)_v;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++)
					dst.SetValue(CopyValue(src.GetValue(i), _map, _bEngine), i);
				return dst;
			}
			if (_v is IList && t.IsGenericType)
			{
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)_v)
					dst.Add(CopyValue(e, _map, _bEngine));
				return dst;
			}
			// The clone shares delegates, so listeners added at run time to a UnityEvent are
			// carried over to the copy, unlike Unity, which copies only persistent listeners.
			if (_v is Delegate)
				return _v;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return _v;
			if (t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly)
			{
				object dst = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(ValueType); bt = bt.BaseType)
					foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(dst, CopyValue(f.GetValue(_v), _map, _bEngine));
				return dst;
			}
			return _v;
		}
	}
}
