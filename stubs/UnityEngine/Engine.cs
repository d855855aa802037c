// This assembly is a plain stand-in of the Unity 4 engine for running the scripts outside Unity:
// only the members the scripts call, each doing its plain work. Engine is the host's side of it:
// the world (scene objects, scenes and prefabs registered by the start), the frame loop and the input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal enum E_BUILD { NONE, SCENE, PREFAB }

		static readonly Dictionary<string, Action> s_dicScene = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> s_dicPrefab = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, Object> s_dicAsset = new Dictionary<string, Object>();
		static readonly Stack<E_BUILD> s_stackBuild = new Stack<E_BUILD>();
		static readonly List<KeyValuePair<string, bool>> s_listLoad = new List<KeyValuePair<string, bool>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> s_dicMessage = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static bool s_bLoading;

		internal static readonly List<GameObject> s_listObject = new List<GameObject>();
		internal static readonly List<Object> s_listDestroy = new List<Object>();
		internal static readonly List<KeyValuePair<Object, double>> s_listDestroyLater = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Coroutine> s_listCoroutine = new List<Coroutine>();
		internal static int s_nFrame;

		public static string ResourcesPath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources");
		public static string PrefsPath { get { return PlayerPrefs.s_strPath; } set { PlayerPrefs.s_strPath = value; PlayerPrefs.Unload(); } }
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> GameObjects { get { return s_listObject.ToArray(); } }

		internal static E_BUILD BuildMode { get { return s_stackBuild.Count > 0 ? s_stackBuild.Peek() : E_BUILD.NONE; } }
		internal static bool IsLoading { get { return s_bLoading || s_listLoad.Count > 0; } }

		public static void Reset()
		{
			foreach (GameObject go in s_listObject)
				go.MarkDestroyed();
			s_listObject.Clear();
			s_listDestroy.Clear();
			s_listDestroyLater.Clear();
			s_listLoad.Clear();
			s_listCoroutine.Clear();
			s_dicScene.Clear();
			s_dicPrefab.Clear();
			s_dicAsset.Clear();
			s_stackBuild.Clear();
			s_bLoading = false;
			s_nFrame = 0;
			QuitRequested = false;
			Physics.Reset();
			Input.Reset();
			Time.Reset();
			Random.Reseed();
			PlayerPrefs.Unload();
			Social.Reset();
		}

		public static void RegisterScene(string name, Action build)
		{
			s_dicScene[name] = build;
		}

		public static void RegisterPrefab(string path, Func<GameObject> build)
		{
			s_dicPrefab[path] = build;
			s_dicAsset.Remove(path);
		}

		public static void LoadScene(string name)
		{
			Load(name, false);
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
				Frame();
		}

		public static void Frame()
		{
			s_nFrame++;
			Time.BeginFrame();
			Input.BeginFrame();
			RunStarts();
			SendToStarted("Update");
			// FixedUpdate is sent once per frame after Update, and physics steps after OnGUI.
			// Unity runs FixedUpdate and physics on their own fixed timestep ahead of Update.
			SendToStarted("FixedUpdate");
			foreach (Component c in LiveComponents())
			{
				if (IsLive(c))
					c.Advance();
			}
			RunCoroutines();
			foreach (EventType type in new[] { EventType.Layout, EventType.Repaint })
			{
				Event.current = new Event { type = type };
				SendToStarted("OnGUI");
			}
			Physics.Step();
			RunDestroys();
			Input.EndFrame();
			RunLoads();
		}

		// The app is put away or closed (true) or back (false): every active script hears it.
		public static void PauseApplication(bool pause) { SendToStarted("OnApplicationPause", pause); }

		public static void PressKey(KeyCode key) { Input.s_setPending.Add(key); }
		public static void SetTouch(int fingerId, Vector2 position) { Input.SetTouch(fingerId, position); }
		public static void ReleaseTouch(int fingerId) { Input.ReleaseTouch(fingerId); }
		public static void SetAxis(string name, float value) { Input.s_dicAxis[name] = value; }

		public static void SetMouse(Vector3 position, bool buttonDown)
		{
			Input.s_vMouse = position;
			Input.s_bMouse = buttonDown;
		}

		internal static void QueueLoad(string name, bool bAdditive)
		{
			s_listLoad.Add(new KeyValuePair<string, bool>(name, bAdditive));
		}

		static void RunLoads()
		{
			KeyValuePair<string, bool>[] loads = s_listLoad.ToArray();
			s_listLoad.Clear();
			foreach (KeyValuePair<string, bool> load in loads)
				Load(load.Key, load.Value);
		}

		static void Load(string name, bool bAdditive)
		{
			Action build;
			if (name == null || !s_dicScene.TryGetValue(name, out build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded: no scene of that name is registered");
				return;
			}

			s_bLoading = true;
			try
			{
				if (!bAdditive)
				{
					foreach (GameObject go in s_listObject.ToArray())
					{
						if ((object)go.transform.m_parent == null && !go.m_bPersistent)
							DestroyNow(go, true);
					}
				}

				s_stackBuild.Push(E_BUILD.SCENE);
				try
				{
					build();
				}
				finally
				{
					s_stackBuild.Pop();
				}
				AwakeObjects(s_listObject.ToArray());
			}
			finally
			{
				s_bLoading = false;
			}
		}

		internal static Object LoadResource(string path)
		{
			Object asset;
			if (s_dicAsset.TryGetValue(path, out asset))
				return asset;

			Func<GameObject> build;
			if (s_dicPrefab.TryGetValue(path, out build))
			{
				s_stackBuild.Push(E_BUILD.PREFAB);
				try
				{
					asset = build();
				}
				finally
				{
					s_stackBuild.Pop();
				}
			}
			else
			{
				asset = LoadFile(path);
			}

			if ((object)asset != null)
				s_dicAsset[path] = asset;
			return asset;
		}

		static Object LoadFile(string path)
		{
			string strName = Path.GetFileName(path);
			string strDir = Path.Combine(ResourcesPath, Path.GetDirectoryName(path));
			if (!Directory.Exists(strDir))
				return null;

			foreach (string strFile in Directory.GetFiles(strDir))
			{
				if (Path.GetFileNameWithoutExtension(strFile) != strName)
					continue;

				switch (Path.GetExtension(strFile).ToLowerInvariant())
				{
				case ".csv":
				case ".txt":
					return new TextAsset(strName, File.ReadAllText(strFile));
				case ".wav":
				case ".ogg":
				case ".mp3":
					return new AudioClip(strName);
				}
			}
			return null;
		}

		internal static void AwakeTree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			go.transform.Collect(list);
			AwakeObjects(list);
		}

		internal static void AwakeObjects(IEnumerable<GameObject> gos)
		{
			foreach (GameObject go in gos)
			{
				if (go.m_bDestroyed || go.m_bAsset)
					continue;

				foreach (Component c in go.m_listComponent.ToArray())
				{
					if (!c.m_bAwoken && !c.m_bDestroyed && go.activeInHierarchy)
						AwakeComponent(c);
				}
			}
		}

		internal static void AwakeComponent(Component c)
		{
			c.m_bAwoken = true;
			c.OnAwake();
		}

		internal static void OnActivityChanged(GameObject go)
		{
			if (go.m_bAsset)
				return;

			if (go.activeInHierarchy)
			{
				if (BuildMode == E_BUILD.NONE)
					AwakeTree(go);
				return;
			}

			foreach (Coroutine c in s_listCoroutine)
			{
				if (!c.m_owner.gameObject.activeInHierarchy)
					c.m_bDone = true;
			}
		}

		static void RunStarts()
		{
			bool bAny = true;
			while (bAny)
			{
				bAny = false;
				foreach (GameObject go in s_listObject.ToArray())
				{
					foreach (Component c in go.m_listComponent.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if ((object)b == null || b.m_bStarted || !b.m_bAwoken || !b.enabled || !IsLive(b))
							continue;

						b.m_bStarted = true;
						bAny = true;
						Send(b, "Start", null);
					}
				}
			}
		}

		static void SendToStarted(string strMessage, object arg = null)
		{
			foreach (GameObject go in s_listObject.ToArray())
			{
				foreach (Component c in go.m_listComponent.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if ((object)b != null && b.m_bStarted && b.enabled && IsLive(b))
						Send(b, strMessage, arg);
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in s_listCoroutine.ToArray())
			{
				if (c.m_bDone)
					continue;

				if (c.m_owner.m_bDestroyed || !c.m_owner.gameObject.activeInHierarchy)
					c.m_bDone = true;
				else if (c.Ready())
					c.Step();
			}
			s_listCoroutine.RemoveAll(c => c.m_bDone);
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, double> later in s_listDestroyLater.ToArray())
			{
				if (later.Value > Time.s_dTime + 1e-5)
					continue;
				s_listDestroyLater.Remove(later);
				s_listDestroy.Add(later.Key);
			}

			while (s_listDestroy.Count > 0)
			{
				Object[] objs = s_listDestroy.ToArray();
				s_listDestroy.Clear();
				foreach (Object o in objs)
					DestroyNow(o, true);
			}
		}

		internal static void DestroyNow(Object o, bool bMessage)
		{
			if (o.m_bDestroyed)
				return;

			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				List<GameObject> list = new List<GameObject>();
				go.transform.Collect(list);
				if (bMessage)
				{
					foreach (GameObject g in list)
					{
						foreach (Component c in g.m_listComponent.ToArray())
						{
							if (c is MonoBehaviour && c.m_bAwoken)
								Send(c, "OnDestroy", null);
						}
					}
				}

				Transform parent = go.transform.m_parent;
				if ((object)parent != null)
					parent.m_listChild.Remove(go.transform);
				foreach (GameObject g in list)
				{
					g.MarkDestroyed();
					s_listObject.Remove(g);
				}
				return;
			}

			Component comp = o as Component;
			if ((object)comp != null)
			{
				// Destroying a Transform is silently skipped here, where Unity logs an error.
				if (comp is Transform)
					return;
				if (bMessage && comp is MonoBehaviour && comp.m_bAwoken)
					Send(comp, "OnDestroy", null);
				comp.m_gameObject.m_listComponent.Remove(comp);
			}
			o.m_bDestroyed = true;
		}

		internal static bool IsLive(Component c)
		{
			return !c.m_bDestroyed && !c.m_gameObject.m_bAsset && c.m_gameObject.activeInHierarchy;
		}

		internal static List<Component> LiveComponents()
		{
			List<Component> list = new List<Component>();
			foreach (GameObject go in s_listObject)
			{
				if (go.activeInHierarchy)
					list.AddRange(go.m_listComponent);
			}
			return list;
		}

		internal static void SendToObject(GameObject go, string strMessage, object arg)
		{
			if (go.m_bDestroyed || !go.activeInHierarchy)
				return;

			foreach (Component c in go.m_listComponent.ToArray())
			{
				if (c is MonoBehaviour && !c.m_bDestroyed)
					Send(c, strMessage, arg);
			}
		}

		internal static MethodInfo FindMessage(Type type, string strMessage)
		{
			Dictionary<string, MethodInfo> dic;
			if (!s_dicMessage.TryGetValue(type, out dic))
				s_dicMessage[type] = dic = new Dictionary<string, MethodInfo>();

			MethodInfo method;
			if (dic.TryGetValue(strMessage, out method))
				return method;

			for (Type t = type; method == null && t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == strMessage && m.GetParameters().Length <= 1)
					{
						method = m;
						break;
					}
				}
			}
			dic[strMessage] = method;
			return method;
		}

		internal static bool Send(Component c, string strMessage, object arg)
		{
			MethodInfo method = FindMessage(c.GetType(), strMessage);
			if (method == null)
				return false;

			try
			{
				object result = method.Invoke(c, method.GetParameters().Length == 0 ? null : new object[] { arg });
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					((MonoBehaviour)c).StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}
	}
}
