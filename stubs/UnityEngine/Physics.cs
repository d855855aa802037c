// Stand-in for Unity's physics: colliders as axis-aligned bounds, raycasts, trigger and collision
// messages between overlapping colliders, the ground-bound CharacterController and a straight-walking NavMeshAgent.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		static Dictionary<long, Collider[]> s_dicTouch = new Dictionary<long, Collider[]>();

		internal static void Reset()
		{
			s_dicTouch.Clear();
		}

		internal static List<Collider> LiveColliders()
		{
			List<Collider> list = new List<Collider>();
			foreach (Component c in Engine.LiveComponents())
			{
				Collider collider = c as Collider;
				if ((object)collider != null && collider.enabled)
					list.Add(collider);
			}
			return list;
		}

		/// <summary>
		/// Tests each collider's axis-aligned bounds, so a capsule or rotated box is hit as its
		/// enclosing box, and there is no layer mask; Unity tests the true shape.
		/// </summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance)
		{
			List<RaycastHit> list = new List<RaycastHit>();
			foreach (Collider c in LiveColliders())
			{
				float fDist;
				if (c.bounds.IntersectRay(ray, out fDist) && fDist <= distance)
					list.Add(new RaycastHit(c, ray.GetPoint(fDist), fDist));
			}
			return list.ToArray();
		}

		// Every frame: Enter, Stay and Exit between overlapping colliders where either is a trigger,
		// OnCollisionStay between overlapping solid ones; each side gets the other's collider.
		internal static void Step()
		{
			List<Collider> list = LiveColliders();
			Bounds[] bounds = new Bounds[list.Count];
			for (int i = 0; i < list.Count; i++)
				bounds[i] = list[i].bounds;

			Dictionary<long, Collider[]> dicNow = new Dictionary<long, Collider[]>();
			List<KeyValuePair<string, Collider[]>> listSend = new List<KeyValuePair<string, Collider[]>>();
			for (int i = 0; i < list.Count; i++)
			{
				for (int j = i + 1; j < list.Count; j++)
				{
					Collider a = list[i], b = list[j];
					if (a.m_gameObject == b.m_gameObject || !bounds[i].Intersects(bounds[j]))
						continue;

					Collider[] pair = a.m_nId < b.m_nId ? new Collider[] { a, b } : new Collider[] { b, a };
					// Solid pairs get only OnCollisionStay with an empty Collision; Unity also
					// sends OnCollisionEnter and OnCollisionExit and fills Collision with
					// contacts.
					if (!a.isTrigger && !b.isTrigger)
					{
						listSend.Add(new KeyValuePair<string, Collider[]>("OnCollisionStay", pair));
						continue;
					}
					long key = ((long)pair[0].m_nId << 32) | (uint)pair[1].m_nId;
					dicNow[key] = pair;
					listSend.Add(new KeyValuePair<string, Collider[]>(s_dicTouch.ContainsKey(key) ? "OnTriggerStay" : "OnTriggerEnter", pair));
				}
			}

			HashSet<Collider> setLive = new HashSet<Collider>(list);
			foreach (KeyValuePair<long, Collider[]> old in s_dicTouch)
			{
				if (!dicNow.ContainsKey(old.Key) && setLive.Contains(old.Value[0]) && setLive.Contains(old.Value[1]))
					listSend.Add(new KeyValuePair<string, Collider[]>("OnTriggerExit", old.Value));
			}
			s_dicTouch = dicNow;

			foreach (KeyValuePair<string, Collider[]> send in listSend)
			{
				bool bCollision = send.Key == "OnCollisionStay";
				Engine.SendToObject(send.Value[0].m_gameObject, send.Key, bCollision ? (object)new Collision() : send.Value[1]);
				Engine.SendToObject(send.Value[1].m_gameObject, send.Key, bCollision ? (object)new Collision() : send.Value[0]);
			}
		}

		internal static Vector3 Abs(Vector3 v)
		{
			return new Vector3(Mathf.Abs(v.x), Mathf.Abs(v.y), Mathf.Abs(v.z));
		}
	}

	public class Collision
	{
		internal Collision()
		{
		}
	}

	public enum CollisionFlags
	{
		None,
		Below
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public Bounds bounds { get { return GetBounds(); } }

		internal virtual Bounds GetBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}

		internal override void CopyFrom(Component src)
		{
			Collider c = (Collider)src;
			enabled = c.enabled;
			isTrigger = c.isTrigger;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds GetBounds()
		{
			return new Bounds(transform.TransformPoint(center), Physics.Abs(Vector3.Scale(size, transform.lossyScale)));
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			center = ((BoxCollider)src).center;
			size = ((BoxCollider)src).size;
		}
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center { get; set; } = Vector3.zero;
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;

		internal override Bounds GetBounds()
		{
			Vector3 size = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
			return new Bounds(transform.TransformPoint(center), Physics.Abs(Vector3.Scale(size, transform.lossyScale)));
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			CapsuleCollider c = (CapsuleCollider)src;
			center = c.center;
			radius = c.radius;
			height = c.height;
		}
	}

	public class CharacterController : Collider
	{
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public bool isGrounded { get; private set; }

		public CollisionFlags Move(Vector3 motion)
		{
			if (!enabled)
				return CollisionFlags.None;

			// Moves through every collider and stops only at the plane y = 0, the sole source of
			// Below and isGrounded; Unity's Move slides along colliders and can also report Sides
			// and Above.
			Vector3 pos = transform.position + motion;
			isGrounded = pos.y <= 0f;
			if (isGrounded)
				pos.y = 0f;
			transform.position = pos;
			return isGrounded ? CollisionFlags.Below : CollisionFlags.None;
		}

		internal override Bounds GetBounds()
		{
			Vector3 size = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
			return new Bounds(transform.position, Physics.Abs(Vector3.Scale(size, transform.lossyScale)));
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			radius = ((CharacterController)src).radius;
			height = ((CharacterController)src).height;
		}
	}

	public class NavMeshAgent : Behaviour
	{
		bool m_bWalking;
		Vector3 m_vDestination;

		public float speed { get; set; } = 3.5f;

		public bool SetDestination(Vector3 target)
		{
			if (!enabled || !m_gameObject.activeInHierarchy)
				return false;
			m_vDestination = target;
			m_bWalking = true;
			return true;
		}

		internal override void Advance()
		{
			if (!enabled || !m_bWalking)
				return;

			Vector3 vWay = m_vDestination - transform.position;
			float fStep = speed * Time.deltaTime;
			float fDist = vWay.magnitude;
			if (fDist <= fStep)
			{
				transform.position = m_vDestination;
				m_bWalking = false;
				return;
			}

			transform.position = transform.position + vWay * (fStep / fDist);
			Vector3 vFlat = new Vector3(vWay.x, 0f, vWay.z);
			if (vFlat.magnitude > 1e-4f)
				transform.rotation = Quaternion.LookRotation(vFlat);
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			speed = ((NavMeshAgent)src).speed;
		}
	}
}
