// Stand-in for UnityEngine.GameObject: name, tag, layer, activity and the components of one object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_listComponent = new List<Component>();
		internal bool m_bActive = true;
		internal bool m_bAsset;
		internal bool m_bPersistent;
		readonly Transform m_transform;

		public GameObject(string name)
		{
			m_strName = name;
			m_bAsset = Engine.BuildMode == Engine.E_BUILD.PREFAB;
			m_transform = new Transform();
			Attach(m_transform);
			if (!m_bAsset)
				Engine.s_listObject.Add(this);
		}

		/// <summary>
		/// Any string can be set as a tag in this stub, unlike Unity, which throws when the tag is
		/// not defined in the project.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public bool activeSelf { get { return m_bActive; } }

		public bool activeInHierarchy
		{
			get
			{
				Transform parent = m_transform.m_parent;
				return m_bActive && ((object)parent == null || parent.m_gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (m_bActive == value)
				return;
			m_bActive = value;
			Engine.OnActivityChanged(this);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			m_listComponent.Add(c);
		}

		internal void MarkDestroyed()
		{
			m_bDestroyed = true;
			foreach (Component c in m_listComponent)
				c.m_bDestroyed = true;
		}

		public Component AddComponent(Type componentType)
		{
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (!HasComponent(require.m_type))
					AddComponent(require.m_type);
			}

			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			if (Engine.BuildMode == Engine.E_BUILD.NONE && !m_bAsset && activeInHierarchy)
				Engine.AwakeComponent(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		bool HasComponent(Type type)
		{
			foreach (Component c in m_listComponent)
			{
				if (type.IsInstanceOfType(c))
					return true;
			}
			return false;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_listComponent)
			{
				if (c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_listComponent)
			{
				if (c is T)
					list.Add((T)(object)c);
			}
			return list.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectActive(list);
			return list.ToArray();
		}

		void CollectActive<T>(List<T> list)
		{
			if (!activeInHierarchy)
				return;
			list.AddRange(GetComponents<T>());
			foreach (Transform child in m_transform.m_listChild)
				child.m_gameObject.CollectActive(list);
		}

		/// <summary>
		/// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.s_listObject)
			{
				if (go.activeInHierarchy && go.tag == tag)
					list.Add(go);
			}
			return list.ToArray();
		}

		public void SendMessage(string methodName)
		{
			if (!activeInHierarchy)
				return;

			bool bReceived = false;
			foreach (Component c in m_listComponent.ToArray())
			{
				if (c is MonoBehaviour && !c.m_bDestroyed)
					bReceived |= Engine.Send(c, methodName, null);
			}
			if (!bReceived)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}
}
