// Stand-in for Unity's component classes: Component, Behaviour, MonoBehaviour (coroutines), Transform, Camera.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_bAwoken;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }

		internal virtual void OnAwake() { }
		internal virtual void Advance() { }
		internal virtual void CopyFrom(Component src) { }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Changing enabled sends no OnEnable or OnDisable here, unlike Unity.
		/// </summary>
		public bool enabled { get; set; } = true;

		internal override void CopyFrom(Component src)
		{
			enabled = ((Behaviour)src).enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_bStarted;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!m_gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}

			Coroutine c = new Coroutine(this, routine);
			c.Step();
			if (!c.m_bDone)
				Engine.s_listCoroutine.Add(c);
			return c;
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		internal override void OnAwake()
		{
			Engine.Send(this, "Awake", null);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_fSeconds;

		public WaitForSeconds(float seconds)
		{
			m_fSeconds = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour m_owner;
		readonly IEnumerator m_routine;
		object m_wait;
		double m_dWakeTime;
		int m_nFrame;
		internal bool m_bDone;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			m_owner = owner;
			m_routine = routine;
		}

		internal void Step()
		{
			try
			{
				if (!m_routine.MoveNext())
				{
					m_bDone = true;
					return;
				}
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				m_bDone = true;
				return;
			}

			m_wait = m_routine.Current;
			m_nFrame = Engine.s_nFrame;
			WaitForSeconds wait = m_wait as WaitForSeconds;
			if (wait != null)
				m_dWakeTime = Time.s_dTime + wait.m_fSeconds - 1e-5;
		}

		internal bool Ready()
		{
			if (m_nFrame >= Engine.s_nFrame)
				return false;
			if (m_wait is WaitForSeconds)
				return Time.s_dTime >= m_dWakeTime;
			Coroutine other = m_wait as Coroutine;
			return other == null || other.m_bDone;
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type m_type;

		public RequireComponent(Type requiredComponent)
		{
			m_type = requiredComponent;
		}
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal readonly List<Transform> m_listChild = new List<Transform>();
		Vector3 m_vLocalPosition = Vector3.zero;
		Quaternion m_qLocalRotation = Quaternion.identity;
		Vector3 m_vLocalScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 vPos = position;
				Quaternion qRot = rotation;
				Vector3 vScale = lossyScale;
				if ((object)m_parent != null)
					m_parent.m_listChild.Remove(this);
				m_parent = value;
				if ((object)value != null)
					value.m_listChild.Add(this);
				position = vPos;
				rotation = qRot;
				m_vLocalScale = (object)value == null ? vScale : Vector3.Scale(vScale, Inverse(value.lossyScale));
				Engine.OnActivityChanged(m_gameObject);
			}
		}

		internal Transform root { get { return (object)m_parent == null ? this : m_parent.root; } }
		internal Vector3 lossyScale { get { return (object)m_parent == null ? m_vLocalScale : Vector3.Scale(m_parent.lossyScale, m_vLocalScale); } }

		public Vector3 localPosition { get { return m_vLocalPosition; } set { m_vLocalPosition = value; } }
		public Quaternion localRotation { get { return m_qLocalRotation; } set { m_qLocalRotation = value; } }
		public Vector3 localScale { get { return m_vLocalScale; } set { m_vLocalScale = value; } }

		public Vector3 position
		{
			get { return (object)m_parent == null ? m_vLocalPosition : m_parent.TransformPoint(m_vLocalPosition); }
			set { m_vLocalPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return (object)m_parent == null ? m_qLocalRotation : m_parent.rotation * m_qLocalRotation; }
			set { m_qLocalRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_qLocalRotation.eulerAngles; }
			set { m_qLocalRotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			m_qLocalRotation = m_qLocalRotation * Quaternion.Euler(xAngle, yAngle, zAngle);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			Rotate(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		internal Vector3 TransformPoint(Vector3 position)
		{
			return this.position + rotation * Vector3.Scale(lossyScale, position);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			return Vector3.Scale(Inverse(lossyScale), Quaternion.Inverse(rotation) * (position - this.position));
		}

		static Vector3 Inverse(Vector3 v)
		{
			return new Vector3(v.x == 0f ? 0f : 1f / v.x, v.y == 0f ? 0f : 1f / v.y, v.z == 0f ? 0f : 1f / v.z);
		}

		internal void CopyLocal(Transform src, Transform parent)
		{
			m_vLocalPosition = src.m_vLocalPosition;
			m_qLocalRotation = src.m_qLocalRotation;
			m_vLocalScale = src.m_vLocalScale;
			m_parent = parent;
			if ((object)parent != null)
				parent.m_listChild.Add(this);
		}

		internal void Collect(List<GameObject> list)
		{
			list.Add(m_gameObject);
			foreach (Transform child in m_listChild.ToArray())
				child.Collect(list);
		}
	}

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.s_listObject)
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy)
						continue;
					Camera c = go.GetComponent<Camera>();
					if ((object)c != null && c.enabled)
						return c;
				}
				return null;
			}
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			// Returns the point unchanged, whereas Unity projects it through the camera.
			return position;
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			// The ray starts at the screen x and y at the camera's depth and points along world
			// forward, whatever the camera's rotation or projection, unlike Unity's.
			return new Ray(new Vector3(position.x, position.y, transform.position.z), Vector3.forward);
		}
	}
}
