// The host: plays Unity's part for the scripts of src/. It loads a scene's objects, runs the frame
// loop of the engine stand-in, feeds the user's input and prints what happens. No app logic here.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Example
{
	public class Host
	{
		// Build settings: index -> scene name.
		public static readonly string[] SceneNames = { "Menu", "DrataNor_Diva", "Gallery", "Gallery", "DrataNor_Diva_night", "Maps" };

		private readonly TextWriter m_out;
		public string SceneName { get; private set; }
		public bool Stopped { get; private set; }

		public Host(TextWriter _out = null)
		{
			m_out = _out ?? Console.Out;
			Application.dataPath = FindDataPath();
			UnityEngine.Random.InitState(0);
			Input.Reset();
			Screen.SetResolution(1024, 768, true);
		}

		// The project's src/ folder (Unity's Assets), found above the working or the program's folder.
		public static string FindDataPath()
		{
			foreach (string strStart in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
				for (DirectoryInfo dir = new DirectoryInfo(strStart); dir != null; dir = dir.Parent)
					if (Directory.Exists(Path.Combine(dir.FullName, "src", "StreamingAssets")))
						return Path.Combine(dir.FullName, "src").Replace('\\', '/');
			throw new DirectoryNotFoundException("src/StreamingAssets not found");
		}

		// A scene's name in the build settings, by index or name; null when it is not there.
		public static string BuildSceneName(string _strScene)
		{
			int iIndex;
			string strName = int.TryParse(_strScene, out iIndex) && iIndex >= 0 && iIndex < SceneNames.Length ? SceneNames[iIndex] : _strScene;
			return Array.IndexOf(SceneNames, strName) >= 0 ? strName : null;
		}

		// Loads a scene by index or name: every object of the current one is destroyed, static state kept.
		public void Load(string _strScene)
		{
			string strName = BuildSceneName(_strScene) ?? throw new ArgumentException("unknown scene " + _strScene);
			Engine.UnloadScene();
			Engine.BeginSceneLoad();
			switch (strName)
			{
				case "Menu": MenuScene.Build(); break;
				case "DrataNor_Diva": BuildingScene.Build(true); break;
				case "DrataNor_Diva_night": BuildingScene.Build(false); break;
				case "Gallery": GalleryScene.Build(); break;
				case "Maps": MapsScene.Build(); break;
			}
			SceneName = strName;
			m_out.WriteLine("scene: " + strName);
			Engine.EndSceneLoad();
		}

		// One frame, then what the frame asked for: a scene load or quitting.
		public void Frame()
		{
			if (Stopped)
				return;
			Engine.Frame();
			if (Engine.ms_bQuitRequested)
			{
				Engine.ms_bQuitRequested = false;
				Engine.Quit();
				m_out.WriteLine("quit");
				Stopped = true;
			}
			else if (Engine.ms_sceneRequest != null)
			{
				string strRequest = Engine.ms_sceneRequest.ToString();
				Engine.ms_sceneRequest = null;
				// As Unity: a scene that is not in the build settings is logged and the current one stays.
				if (BuildSceneName(strRequest) != null)
					Load(strRequest);
				else
					Debug.LogError("Scene '" + strRequest + "' couldn't be loaded because it has not been added to the build settings.");
			}
		}

		public void Frames(int _iCount)
		{
			for (int i = 0; i < _iCount && !Stopped; i++)
				Frame();
		}

		// The K-th (from 1) object called NAME (or a path), as NAME#K; inactive ones too.
		public static GameObject FindObject(string _strName)
		{
			int iNth = 1;
			int iHash = _strName.LastIndexOf('#');
			int iK;
			if (iHash > 0 && int.TryParse(_strName.Substring(iHash + 1), out iK))
			{
				iNth = iK;
				_strName = _strName.Substring(0, iHash);
			}
			string[] path = _strName.Split('/');
			foreach (GameObject go in GameObject.ms_lstAll.Where(g => !g.m_bDestroyed).OrderBy(g => g.activeInHierarchy ? 0 : 1))
				if (go.MatchesPath(path) && --iNth == 0)
					return go;
			throw new ArgumentException("no object " + _strName);
		}

		private static Vector3 ScreenPointOf(GameObject _go)
		{
			Collider col = _go.GetComponent<Collider>();
			Renderer rend = _go.GetComponent<Renderer>();
			Vector3 vCenter = col != null ? col.bounds.center : rend != null ? rend.bounds.center : _go.transform.position;
			if (Camera.main == null)
				throw new ArgumentException("no main camera to click " + _go.name + " through");
			return Camera.main.WorldToScreenPoint(vCenter);
		}

		private static float F(string _s)
		{
			return float.Parse(_s, CultureInfo.InvariantCulture);
		}

		// Runs one command line (see README).
		public void Run(string _strLine)
		{
			string strLine = _strLine.Trim();
			if (strLine.Length == 0 || strLine.StartsWith("#") || Stopped)
				return;
			string[] a = strLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			switch (a[0])
			{
				case "frames": Frames(int.Parse(a[1])); break;
				case "wait": Frames((int)Math.Round(F(a[1]) / Engine.FRAME_STEP)); break;
				case "mouse": Input.SetMousePosition(new Vector2(F(a[1]), F(a[2]))); break;
				case "press": Input.SetMouseButton(0, true); break;
				case "release": Input.SetMouseButton(0, false); break;
				case "click": Click(new Vector2(F(a[1]), F(a[2]))); break;
				case "clickon": Click(ScreenPointOf(FindObject(a[1]))); break;
				case "drag": Drag(new Vector2(F(a[1]), F(a[2])), new Vector2(F(a[3]), F(a[4])), F(a[5])); break;
				case "scroll": Input.SetScroll(F(a[1])); EventSystem.SimulateScroll(EventSystem.pointerOverObject); Frame(); break;
				case "pinch": Pinch(F(a[1])); break;
				case "key": Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); Frame(); break;
				case "ui": EventSystem.SimulateClick(FindObject(a[1])); Frame(); break;
				case "hover": EventSystem.SimulateEnter(FindObject(a[1])); Frame(); break;
				case "unhover": EventSystem.SimulateExit(FindObject(a[1])); Frame(); break;
				case "call": Call(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); Frame(); break;
				case "screen": Screen.SetResolution(int.Parse(a[1]), int.Parse(a[2]), true); break;
				case "show": m_out.WriteLine(Show(FindObject(a[1]), a[1])); break;
				case "gui":
					foreach (string strCall in GUI.LastFrameCalls)
						m_out.WriteLine(strCall);
					break;
				default: throw new ArgumentException("unknown command " + a[0]);
			}
		}

		// The pointer moves, one frame, then the button goes down (as a real mouse: no jump while pressed).
		public void Click(Vector2 _vPos)
		{
			Input.SetMousePosition(_vPos);
			Frame();
			Input.SetMouseButton(0, true);
			Frame();
			Input.SetMouseButton(0, false);
			Frame();
		}

		public void Drag(Vector2 _vFrom, Vector2 _vTo, float _fSeconds)
		{
			Input.SetMousePosition(_vFrom);
			Frame();
			Input.SetMouseButton(0, true);
			Frame();
			int iSteps = Math.Max(1, (int)Math.Round(_fSeconds / Engine.FRAME_STEP));
			for (int i = 1; i <= iSteps; i++)
			{
				Input.SetMousePosition(_vFrom + (_vTo - _vFrom) * ((float)i / iSteps));
				Frame();
			}
			Input.SetMouseButton(0, false);
			Frame();
		}

		// Two touches around the screen's centre moving _fDelta pixels apart in one frame.
		public void Pinch(float _fDelta)
		{
			Vector2 vCenter = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f);
			Vector2 vHalf = new Vector2(100.0f + _fDelta * 0.25f, 0.0f);
			Vector2 vMove = new Vector2(_fDelta * 0.5f, 0.0f);
			Touch t0 = new Touch { fingerId = 0, position = vCenter - vHalf - vMove * 0.5f, deltaPosition = -vMove, phase = TouchPhase.Moved };
			Touch t1 = new Touch { fingerId = 1, position = vCenter + vHalf + vMove * 0.5f, deltaPosition = vMove, phase = TouchPhase.Moved };
			Input.SetTouches(new[] { t0, t1 });
			Frame();
		}

		// A public method called as a scene's UI event would; "-" as NAME for a static one.
		// Arguments are separated by spaces; optional parameters left out keep their defaults.
		public void Call(string _strName, string _strMethod, string _strArgs)
		{
			string[] parts = _strMethod.Split('.');
			string[] arrArgs = _strArgs == null ? new string[0] : _strArgs.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			object target = null;
			Type type;
			if (_strName == "-")
				type = typeof(GUIManager).Assembly.GetType(parts[0]) ?? typeof(Engine).Assembly.GetType("UnityEngine." + parts[0]);
			else
			{
				target = FindObject(_strName).GetComponent(parts[0]);
				// COMPONENT.FIELD[.INDEX].METHOD: a method of an object that the component holds (as its editor calls it)
				for (int i = 1; i < parts.Length - 1 && target != null; i++)
					target = target is System.Collections.IList && int.TryParse(parts[i], out int k) ? ((System.Collections.IList)target)[k] : target.GetType().GetField(parts[i])?.GetValue(target);
				type = target?.GetType();
			}
			if (type == null)
				throw new ArgumentException("no component " + parts[0] + " on " + _strName);
			MethodInfo mi = null;
			object[] args = null;
			foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
			{
				ParameterInfo[] pars = m.GetParameters();
				if (mi != null || m.Name != parts[parts.Length - 1] || pars.Length < arrArgs.Length || pars.Count(p => !p.IsOptional) > arrArgs.Length)
					continue;
				try
				{
					args = pars.Select((p, i) => i < arrArgs.Length ? Convert(arrArgs[i], p.ParameterType) : p.DefaultValue).ToArray();
					mi = m;
				}
				catch (Exception e) when (e is FormatException || e is ArgumentException)
				{
				}
			}
			if (mi == null)
				throw new ArgumentException("no method " + _strMethod);
			object ret;
			try
			{
				ret = mi.Invoke(mi.IsStatic ? null : target, args);
			}
			catch (TargetInvocationException e)
			{
				// As an event handler's exception in Unity: logged, the app goes on.
				Debug.LogException(e.InnerException);
				return;
			}
			if (mi.ReturnType != typeof(void))
				m_out.WriteLine("=> " + (ret is System.Collections.IEnumerable && !(ret is string) ? string.Join(", ", ((System.Collections.IEnumerable)ret).Cast<object>()) : ret));
		}

		private static object Convert(string _s, Type _t)
		{
			if (_t == typeof(string)) return _s == "\"\"" ? "" : _s;
			if (_t.IsArray)
			{
				// A comma-separated list
				string[] arrItems = _s.Split(',');
				Array arr = Array.CreateInstance(_t.GetElementType(), arrItems.Length);
				for (int i = 0; i < arrItems.Length; i++)
					arr.SetValue(Convert(arrItems[i], _t.GetElementType()), i);
				return arr;
			}
			if (_t == typeof(GameObject)) return FindObject(_s);
			if (_t.IsEnum) return Enum.Parse(_t, _s);
			if (_t == typeof(object)) return null;
			return System.Convert.ChangeType(_s, _t, CultureInfo.InvariantCulture);
		}

		private static string V(Vector3 _v)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", _v.x, _v.y, _v.z);
		}

		private static string C(Color _c)
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", _c.r, _c.g, _c.b, _c.a);
		}

		// One line: the object's transform, then its components' state.
		public static string Show(GameObject _go, string _strName)
		{
			Transform t = _go.transform;
			string s = _strName + " active=" + (_go.activeInHierarchy ? "true" : "false") + " pos=" + V(t.position) + " rot=" + V(t.eulerAngles) + " scale=" + V(t.localScale);
			foreach (Component c in _go.m_lstComponents)
			{
				string strType = c.GetType().Name;
				if (c is RectTransform)
					s += string.Format(CultureInfo.InvariantCulture, " size={0:0.##}x{1:0.##}", ((RectTransform)c).sizeDelta.x, ((RectTransform)c).sizeDelta.y);
				if (c is Behaviour && !((Behaviour)c).enabled)
					s += " " + strType + ".enabled=false";
				if (c is Renderer)
				{
					Renderer r = (Renderer)c;
					s += " " + strType + ".enabled=" + (r.enabled ? "true" : "false");
					if (r.sharedMaterial != null)
						s += " " + strType + ".color=" + C(r.sharedMaterial.color);
					continue;
				}
				foreach (string strProp in new[] { "color", "text", "texture", "pixelInset" })
				{
					PropertyInfo p = c.GetType().GetProperty(strProp, BindingFlags.Public | BindingFlags.Instance);
					FieldInfo f = c.GetType().GetField(strProp, BindingFlags.Public | BindingFlags.Instance);
					object v = p != null ? p.GetValue(c) : f?.GetValue(c);
					if (v is Color)
						s += " " + strType + ".color=" + C((Color)v);
					else if (v is string)
						s += " " + strType + ".text=\"" + ((string)v).Replace("\n", "\\n") + "\"";
					else if (v is Texture)
						s += " " + strType + ".texture=" + ((Texture)v).name + ":" + ((Texture)v).width + "x" + ((Texture)v).height;
					else if (v is Rect)
						s += string.Format(CultureInfo.InvariantCulture, " {0}.{1}=({2:0.##}, {3:0.##}, {4:0.##}, {5:0.##})", strType, strProp, ((Rect)v).x, ((Rect)v).y, ((Rect)v).width, ((Rect)v).height);
				}
			}
			return s;
		}
	}
}
