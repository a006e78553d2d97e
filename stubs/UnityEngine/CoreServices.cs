// Stand-in for the Unity engine (UnityEngine): Time, Input, Screen, Random, Debug, Application,
// SceneManager, the enums and attributes src/ uses. Plain; the host sets input and screen. See README.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }
	public enum RuntimePlatform { WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		Mouse0 = 323, Mouse1, Mouse2
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public readonly Type m_Type;
		public RequireComponent(Type _type) { m_Type = _type; }
	}

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class PropertyAttribute : Attribute { }
	public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string _s) { } }

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1.0f;

		internal static void Advance(float _fStep)
		{
			frameCount++;
			// realtimeSinceStartup moves by the host's step here, not by wall-clock time as in
			// Unity.
			realtimeSinceStartup += _fStep;
			deltaTime = _fStep * timeScale;
			time += deltaTime;
		}
	}

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	// Input state, set by the host for each frame; the "this frame" flags are cleared after a frame.
	public static class Input
	{
		private static Vector3 ms_vMouse, ms_vMouseLastFrame;
		private static readonly bool[] ms_arrButtons = new bool[3];
		private static readonly bool[] ms_arrDown = new bool[3];
		private static readonly bool[] ms_arrUp = new bool[3];
		private static readonly HashSet<KeyCode> ms_setKeysDown = new HashSet<KeyCode>();
		private static Vector2 ms_vScroll;
		private static Touch[] ms_arrTouches = new Touch[0];

		public static Vector3 mousePosition { get { return ms_vMouse; } }
		public static Vector2 mouseScrollDelta { get { return ms_vScroll; } }
		public static int touchCount { get { return ms_arrTouches.Length; } }
		public static bool anyKeyDown { get { return ms_setKeysDown.Count > 0 || ms_arrDown[0] || ms_arrDown[1] || ms_arrDown[2]; } }

		public static bool GetMouseButton(int _i) { return ms_arrButtons[_i]; }
		public static bool GetMouseButtonDown(int _i) { return ms_arrDown[_i]; }
		public static bool GetMouseButtonUp(int _i) { return ms_arrUp[_i]; }
		/// <summary>
		/// Unity's GetKeyDown(KeyCode.Mouse0) is also true when the left mouse button goes down;
		/// here only keys the host set count.
		/// </summary>
		public static bool GetKeyDown(KeyCode _key) { return ms_setKeysDown.Contains(_key); }
		public static Touch GetTouch(int _i) { return ms_arrTouches[_i]; }

		// "Mouse X"/"Mouse Y": the pointer's move since the last frame (0.1 a pixel, Unity's default
		// sensitivity); "Mouse ScrollWheel": the wheel (0.1 a notch).
		public static float GetAxis(string _strAxis)
		{
			switch (_strAxis)
			{
				case "Mouse X": return (ms_vMouse.x - ms_vMouseLastFrame.x) * 0.1f;
				case "Mouse Y": return (ms_vMouse.y - ms_vMouseLastFrame.y) * 0.1f;
				case "Mouse ScrollWheel": return ms_vScroll.y * 0.1f;
			}
			// Only these three axes exist here; axes Unity sets up by default, such as Horizontal
			// or Vertical, throw.
			throw new ArgumentException("Input Axis " + _strAxis + " is not setup.");
		}

		// Host side.
		public static void SetMousePosition(Vector2 _v)
		{
			ms_vMouse = new Vector3(_v.x, _v.y, 0.0f);
		}

		public static void SetMouseButton(int _i, bool _bDown)
		{
			if (ms_arrButtons[_i] == _bDown)
				return;
			ms_arrButtons[_i] = _bDown;
			if (_bDown)
				ms_arrDown[_i] = true;
			else
				ms_arrUp[_i] = true;
		}

		public static void SetScroll(float _fNotches)
		{
			ms_vScroll = new Vector2(0.0f, _fNotches);
		}

		public static void SetKeyDown(KeyCode _key)
		{
			ms_setKeysDown.Add(_key);
		}

		public static void SetTouches(Touch[] _arrTouches)
		{
			ms_arrTouches = _arrTouches ?? new Touch[0];
		}

		public static void Reset()
		{
			EndFrame();
			ms_vMouse = ms_vMouseLastFrame = Vector3.zero;
			for (int i = 0; i < 3; i++)
				ms_arrButtons[i] = false;
		}

		internal static void EndFrame()
		{
			ms_vMouseLastFrame = ms_vMouse;
			for (int i = 0; i < 3; i++)
				ms_arrDown[i] = ms_arrUp[i] = false;
			ms_setKeysDown.Clear();
			ms_vScroll = Vector2.zero;
			ms_arrTouches = new Touch[0];
		}
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1024;
		public static int height { get; private set; } = 768;

		public static void SetResolution(int _iWidth, int _iHeight, bool _bFullscreen)
		{
			// The change is immediate and _bFullscreen is ignored; Unity applies a new resolution
			// when the current frame ends.
			width = _iWidth;
			height = _iHeight;
		}
	}

	public static class Random
	{
		private static System.Random ms_rand = new System.Random(0);

		public static void InitState(int _iSeed)
		{
			// System.Random is used, so a seed gives other numbers than Unity's generator gives
			// for it.
			ms_rand = new System.Random(_iSeed);
		}

		public static float value { get { return (float)ms_rand.NextDouble(); } }

		public static float Range(float _fMin, float _fMax)
		{
			return _fMin + (float)ms_rand.NextDouble() * (_fMax - _fMin);
		}

		// The max is excluded (and min returned when max <= min), as Unity does.
		public static int Range(int _iMin, int _iMax)
		{
			return _iMax <= _iMin ? _iMin : ms_rand.Next(_iMin, _iMax);
		}
	}

	public static class Debug
	{
		public static void Log(object _msg) { Console.WriteLine("log: " + _msg); }
		public static void LogWarning(object _msg) { Console.WriteLine("warning: " + _msg); }
		public static void LogError(object _msg) { Console.WriteLine("error: " + _msg); }
		public static void LogException(Exception _e) { Console.WriteLine("error: " + _e.GetType().Name + ": " + _e.Message + " " + _e.StackTrace?.Split('\n')[0].Trim()); }
	}

	public static class Application
	{
		// Set by the host: the project's src/ folder (Unity's Assets folder).
		public static string dataPath { get; set; } = "";
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		/// <summary>
		/// Always LinuxPlayer here, whatever the machine; Unity reports the platform actually
		/// running.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static void Quit()
		{
			Engine.ms_bQuitRequested = true;
		}

		public static void LoadLevel(int _iIndex)
		{
			Engine.ms_sceneRequest = _iIndex;
		}

		public static void LoadLevel(string _strName)
		{
			Engine.ms_sceneRequest = _strName;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int _iIndex)
		{
			Engine.ms_sceneRequest = _iIndex;
		}

		public static void LoadScene(string _strName)
		{
			Engine.ms_sceneRequest = _strName;
		}
	}
}
