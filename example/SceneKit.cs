// The host's helpers for laying out a scene's objects, as a Unity scene file would hold them.
using UnityEngine;

namespace Example
{
	public static class SceneKit
	{
		// A plain object under _parent (null: a root object) at a local position.
		public static GameObject Obj(string _strName, GameObject _goParent = null, Vector3? _vLocalPos = null, string _strTag = null)
		{
			GameObject go = new GameObject(_strName);
			if (_goParent != null)
				go.transform.SetParent(_goParent.transform, false);
			go.transform.localPosition = _vLocalPos ?? Vector3.zero;
			if (_strTag != null)
				go.tag = _strTag;
			return go;
		}

		// A visible, clickable box: MeshFilter (unit cube), MeshRenderer, BoxCollider.
		public static GameObject Box(string _strName, GameObject _goParent, Vector3 _vLocalPos, Vector3 _vScale, string _strTag = null)
		{
			GameObject go = Obj(_strName, _goParent, _vLocalPos, _strTag);
			go.transform.localScale = _vScale;
			go.AddComponent<MeshFilter>();
			go.AddComponent<MeshRenderer>();
			go.AddComponent<BoxCollider>();
			return go;
		}

		// A UI object (its transform a RectTransform) of the given size.
		public static GameObject Ui(string _strName, GameObject _goParent, Vector2 _vSize, Vector2? _vLocalPos = null)
		{
			GameObject go = new GameObject(_strName, typeof(RectTransform));
			if (_goParent != null)
				go.transform.SetParent(_goParent.transform, false);
			((RectTransform)go.transform).sizeDelta = _vSize;
			go.transform.localPosition = _vLocalPos ?? Vector2.zero;
			return go;
		}

		public static T Add<T>(GameObject _go) where T : Component
		{
			return _go.AddComponent<T>();
		}
	}
}
