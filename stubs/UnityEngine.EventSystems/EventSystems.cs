// Stand-in for the Unity engine (UnityEngine.EventSystems): plain, only what src/ and the host use; see README.
// UI hit-testing is not rebuilt: the host names the UI object the pointer is on (SimulateEnter/Exit/Click).
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	// Base of the UI components.
	public class UIBehaviour : MonoBehaviour
	{
	}

	public interface IEventSystemHandler
	{
	}

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick(PointerEventData eventData);
	}

	public interface IPointerEnterHandler : IEventSystemHandler
	{
		void OnPointerEnter(PointerEventData eventData);
	}

	public interface IPointerExitHandler : IEventSystemHandler
	{
		void OnPointerExit(PointerEventData eventData);
	}

	public interface IPointerDownHandler : IEventSystemHandler
	{
		void OnPointerDown(PointerEventData eventData);
	}

	public interface IPointerUpHandler : IEventSystemHandler
	{
		void OnPointerUp(PointerEventData eventData);
	}

	public interface IScrollHandler : IEventSystemHandler
	{
		void OnScroll(PointerEventData eventData);
	}

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton
		{
			Left = 0,
			Right = 1,
			Middle = 2
		}

		public Vector2 position;
		public InputButton button = InputButton.Left;

		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}

	public class EventSystem : UIBehaviour
	{
		// Enabled event systems; the first is current (as Unity).
		private static readonly List<EventSystem> ms_lstSystems = new List<EventSystem>();

		// Host-set: the UI object the pointer is on (null: none).
		public static GameObject pointerOverObject;

		// The objects that got OnPointerEnter and no exit yet (the hovered object and its parents).
		private static readonly List<GameObject> ms_lstEntered = new List<GameObject>();

		// The UI object the left button went down on (it gets the button's up).
		private static GameObject ms_goPressed;

		public static EventSystem current
		{
			get
			{
				ms_lstSystems.RemoveAll(es => es == null);
				return ms_lstSystems.Count > 0 ? ms_lstSystems[0] : null;
			}
		}

		private void OnEnable()
		{
			if (!ms_lstSystems.Contains(this))
				ms_lstSystems.Add(this);
		}

		private void OnDisable()
		{
			ms_lstSystems.Remove(this);
		}

		// As Unity's input module each frame: the left button going down sends OnPointerDown to the UI
		// object the pointer is on (and up its parents to a handler), going up sends OnPointerUp there.
		private void Update()
		{
			if (Input.GetMouseButtonDown(0) && IsPointerOverGameObject())
			{
				ms_goPressed = pointerOverObject;
				Bubble<IPointerDownHandler>(ms_goPressed, (h, data) => h.OnPointerDown(data));
			}
			if (Input.GetMouseButtonUp(0) && ms_goPressed != null)
			{
				Bubble<IPointerUpHandler>(ms_goPressed, (h, data) => h.OnPointerUp(data));
				ms_goPressed = null;
			}
		}

		// True while the pointer is on a UI object.
		public bool IsPointerOverGameObject()
		{
			return pointerOverObject != null && pointerOverObject.activeInHierarchy;
		}

		// ---- Host-facing helpers (not Unity API) ----

		// A pointer click on _go at the current mouse position: the first object from _go up its
		// parents that has an active, enabled click handler gets OnPointerClick on each of them
		// (a Button's handler invokes its onClick). Returns whether a handler was found.
		public static bool SimulateClick(GameObject _go)
		{
			if (_go == null || !_go.activeInHierarchy)
				return false;
			return Bubble<IPointerClickHandler>(_go, (h, data) => h.OnPointerClick(data));
		}

		// The first object from _go up its parents that has handlers of T: each of them gets the event.
		private static bool Bubble<T>(GameObject _go, Action<T, PointerEventData> _send) where T : class
		{
			for (Transform t = _go != null ? _go.transform : null; t != null; t = t.parent)
			{
				List<T> lst = Handlers<T>(t.gameObject);
				if (lst.Count == 0)
					continue;
				PointerEventData data = NewData();
				foreach (T h in lst)
					Execute(() => _send(h, data));
				return true;
			}
			return false;
		}

		// The pointer moves onto _go: exits the objects it left, enters _go and those of its parents
		// not entered yet (as Unity), and _go becomes pointerOverObject.
		public static void SimulateEnter(GameObject _go)
		{
			List<GameObject> lstChain = new List<GameObject>();
			if (_go != null)
				for (Transform t = _go.transform; t != null; t = t.parent)
					lstChain.Add(t.gameObject);
			PointerEventData data = NewData();
			foreach (GameObject go in ms_lstEntered.ToArray())
				if (!lstChain.Contains(go))
				{
					ms_lstEntered.Remove(go);
					SendExit(go, data);
				}
			for (int i = lstChain.Count - 1; i >= 0; i--)
				if (!ms_lstEntered.Contains(lstChain[i]))
				{
					ms_lstEntered.Add(lstChain[i]);
					foreach (IPointerEnterHandler h in Handlers<IPointerEnterHandler>(lstChain[i]))
						Execute(() => h.OnPointerEnter(data));
				}
			pointerOverObject = _go;
		}

		// The wheel turns over _go: the first object from _go up its parents that handles it gets OnScroll.
		public static void SimulateScroll(GameObject _go)
		{
			Bubble<IScrollHandler>(_go, (h, data) => h.OnScroll(data));
		}

		// The pointer leaves _go (and so its entered parents): OnPointerExit, pointerOverObject cleared.
		public static void SimulateExit(GameObject _go)
		{
			PointerEventData data = NewData();
			if (_go != null && !ms_lstEntered.Contains(_go))
				SendExit(_go, data);
			foreach (GameObject go in ms_lstEntered.ToArray())
				SendExit(go, data);
			ms_lstEntered.Clear();
			pointerOverObject = null;
		}

		private static void SendExit(GameObject _go, PointerEventData _data)
		{
			if (_go == null)
				return;
			foreach (IPointerExitHandler h in Handlers<IPointerExitHandler>(_go))
				Execute(() => h.OnPointerExit(_data));
		}

		private static PointerEventData NewData()
		{
			PointerEventData data = new PointerEventData(current);
			data.position = Input.mousePosition;
			return data;
		}

		// The components of _go that handle T and get events (behaviours: active and enabled).
		private static List<T> Handlers<T>(GameObject _go) where T : class
		{
			List<T> lst = new List<T>();
			if (_go == null || !_go.activeInHierarchy)
				return lst;
			foreach (Component c in _go.GetComponents<Component>())
			{
				T h = c as T;
				Behaviour b = c as Behaviour;
				if (h != null && (b == null || b.isActiveAndEnabled))
					lst.Add(h);
			}
			return lst;
		}

		// As Unity's ExecuteEvents: a handler's exception is logged, the others still run.
		private static void Execute(Action _act)
		{
			try
			{
				_act();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}
	}

	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, Scroll = 7 }

	// The scene's event trigger: calls its entries' listeners on pointer enter / exit / down / up / scroll.
	public class EventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IScrollHandler
	{
		public class Entry
		{
			public EventTriggerType eventID;
			public UnityEngine.Events.UnityEvent callback = new UnityEngine.Events.UnityEvent();
		}

		public List<Entry> triggers = new List<Entry>();

		private void Execute(EventTriggerType _type)
		{
			foreach (Entry e in triggers)
				if (e.eventID == _type)
					e.callback.Invoke();
		}

		public void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter); }
		public void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit); }
		public void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown); }
		public void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp); }
		public void OnScroll(PointerEventData eventData) { Execute(EventTriggerType.Scroll); }
	}
}
