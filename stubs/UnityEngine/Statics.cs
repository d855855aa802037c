// Stand-in for Unity's static services: Application, Resources, Time, Screen, GUI (and its Event), Debug and Input
// (fed by the host through Engine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	public enum SystemLanguage
	{
		English,
		Korean,
		Japanese,
		Chinese,
		Russian
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string dataPath { get; set; } = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
		public static bool isEditor { get { return false; } }
		public static bool isLoadingLevel { get { return Engine.IsLoading; } }

		public static void LoadLevel(string name)
		{
			Engine.QueueLoad(name, false);
		}

		public static void LoadLevelAdditive(string name)
		{
			Engine.QueueLoad(name, true);
		}

		public static void Quit()
		{
			Engine.QuitRequested = true;
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return Engine.LoadResource(path);
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts a fixed 1/30 s of game time, scaled by timeScale, whatever real time
		/// passed; Unity measures real frame time.
		/// </summary>
		const float FRAME = 1f / 30f;

		internal static double s_dTime;
		static float s_fDeltaTime = FRAME;

		public static float deltaTime { get { return s_fDeltaTime; } }
		public static float time { get { return (float)s_dTime; } }
		public static float timeScale { get; set; } = 1f;

		internal static void BeginFrame()
		{
			s_fDeltaTime = FRAME * timeScale;
			s_dTime += s_fDeltaTime;
		}

		internal static void Reset()
		{
			s_dTime = 0;
			timeScale = 1f;
			s_fDeltaTime = FRAME;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	public enum EventType
	{
		Layout,
		Repaint
	}

	// The GUI event that OnGUI is handling: each frame a layout pass, then a repaint pass.
	public class Event
	{
		public static Event current { get; internal set; }
		public EventType type { get; internal set; }
	}

	public static class GUI
	{
		public static Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
		public static int depth { get; set; }

		/// <summary>
		/// Draws nothing, unlike Unity.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image)
		{
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.Error.WriteLine(message == null ? "Null" : message.ToString());
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + (message == null ? "Null" : message.ToString()));
		}
	}

	public enum KeyCode
	{
		A,
		D,
		S,
		W,
		Space,
		Escape
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public struct Touch
	{
		internal Touch(int fingerId, Vector2 position, TouchPhase phase)
		{
			this.fingerId = fingerId;
			this.position = position;
			this.phase = phase;
		}

		public int fingerId { get; }
		public Vector2 position { get; }
		public TouchPhase phase { get; }
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> s_setPending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_setDown = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> s_dicAxis = new Dictionary<string, float>();
		static readonly List<Touch> s_listTouch = new List<Touch>();
		internal static Vector3 s_vMouse;
		internal static bool s_bMouse;

		public static Vector3 mousePosition { get { return s_vMouse; } }
		public static int touchCount { get { return s_listTouch.Count; } }
		public static Touch[] touches { get { return s_listTouch.ToArray(); } }

		public static bool GetKey(KeyCode key)
		{
			return s_setDown.Contains(key);
		}

		/// <summary>
		/// Reads the same set as GetKey, so a key counts as held only in the frame its press is
		/// handed in; Unity's GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key)
		{
			return s_setDown.Contains(key);
		}

		public static bool GetKeyDown(string name)
		{
			KeyCode key;
			if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
				throw new ArgumentException("Input Key named: " + name + " is unknown");
			return GetKeyDown(key);
		}

		public static float GetAxis(string axisName)
		{
			float value;
			return s_dicAxis.TryGetValue(axisName, out value) ? value : 0f;
		}

		/// <summary>
		/// Only button 0 is known, and every other button gives false.
		/// </summary>
		public static bool GetMouseButton(int button)
		{
			return button == 0 && s_bMouse;
		}

		public static Touch GetTouch(int index)
		{
			return s_listTouch[index];
		}

		internal static void SetTouch(int fingerId, Vector2 position)
		{
			int i = s_listTouch.FindIndex(t => t.fingerId == fingerId);
			if (i < 0)
			{
				s_listTouch.Add(new Touch(fingerId, position, TouchPhase.Began));
				return;
			}
			Touch old = s_listTouch[i];
			TouchPhase phase = old.phase == TouchPhase.Began ? TouchPhase.Began
				: (old.position.x != position.x || old.position.y != position.y ? TouchPhase.Moved : old.phase);
			s_listTouch[i] = new Touch(fingerId, position, phase);
		}

		internal static void ReleaseTouch(int fingerId)
		{
			int i = s_listTouch.FindIndex(t => t.fingerId == fingerId);
			if (i >= 0)
				s_listTouch[i] = new Touch(fingerId, s_listTouch[i].position, TouchPhase.Ended);
		}

		internal static void BeginFrame()
		{
			s_setDown.Clear();
			s_setDown.UnionWith(s_setPending);
			s_setPending.Clear();
		}

		internal static void EndFrame()
		{
			s_setDown.Clear();
			s_listTouch.RemoveAll(t => t.phase == TouchPhase.Ended);
			for (int i = 0; i < s_listTouch.Count; i++)
				s_listTouch[i] = new Touch(s_listTouch[i].fingerId, s_listTouch[i].position, TouchPhase.Stationary);
		}

		internal static void Reset()
		{
			s_setPending.Clear();
			s_setDown.Clear();
			s_dicAxis.Clear();
			s_listTouch.Clear();
			s_vMouse = Vector3.zero;
			s_bMouse = false;
		}
	}
}
