// Stand-in for Unity's animation, audio, particle and rendering components and assets: plain state
// and timing, nothing drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode
	{
		Default,
		Once,
		Loop,
		PingPong,
		ClampForever
	}

	public sealed class AnimationState
	{
		internal float m_fTime;
		internal bool m_bPlaying;

		internal AnimationState()
		{
		}

		public float speed { get; set; } = 1f;
		public WrapMode wrapMode { get; set; }
		public float length { get; set; } = 1f;
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_dicState = new Dictionary<string, AnimationState>();

		/// <summary>
		/// Asking for a name with no state creates one here, so this never gives null, unlike
		/// Unity, which gives null for a clip the Animation does not hold.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState state;
				if (!m_dicState.TryGetValue(name, out state))
					m_dicState[name] = state = new AnimationState();
				return state;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in m_dicState.Values)
				{
					if (state.m_bPlaying)
						return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state;
			return m_dicState.TryGetValue(name, out state) && state.m_bPlaying;
		}

		// A clip already playing goes on without rewinding; the others stop.
		public bool Play(string animation)
		{
			AnimationState play = this[animation];
			foreach (AnimationState state in m_dicState.Values)
			{
				if (state != play)
					StopState(state);
			}
			if (!play.m_bPlaying)
			{
				play.m_fTime = 0f;
				play.m_bPlaying = true;
			}
			// Play returns true for any name in this stub, where Unity returns false when no such
			// clip exists.
			return true;
		}

		/// <summary>
		/// Both overloads switch clips at once in this stub, unlike Unity, which blends them over
		/// fadeLength seconds (0.3 by default).
		/// </summary>
		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void Stop()
		{
			foreach (AnimationState state in m_dicState.Values)
				StopState(state);
		}

		static void StopState(AnimationState state)
		{
			state.m_bPlaying = false;
			state.m_fTime = 0f;
		}

		internal override void Advance()
		{
			if (!enabled)
				return;

			foreach (AnimationState state in m_dicState.Values)
			{
				if (!state.m_bPlaying)
					continue;
				state.m_fTime += Time.deltaTime * state.speed;
				bool bEnds = state.wrapMode == WrapMode.Default || state.wrapMode == WrapMode.Once;
				if (bEnds && state.m_fTime >= state.length)
					StopState(state);
			}
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			foreach (KeyValuePair<string, AnimationState> pair in ((Animation)src).m_dicState)
			{
				AnimationState state = this[pair.Key];
				state.speed = pair.Value.speed;
				state.wrapMode = pair.Value.wrapMode;
				state.length = pair.Value.length;
			}
		}
	}

	public class AudioClip : Object
	{
		internal readonly float m_fLength = 1f;

		internal AudioClip(string name)
		{
			m_strName = name;
		}
	}

	public class AudioSource : Behaviour
	{
		bool m_bPlaying;
		bool m_bPaused;
		float m_fTime;
		float m_fVolume = 1f;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float pitch { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		public bool isPlaying { get { return m_bPlaying; } }
		public float volume { get { return m_fVolume; } set { m_fVolume = Mathf.Clamp01(value); } }

		public void Play()
		{
			if ((object)clip == null)
				return;
			if (!m_bPaused)
				m_fTime = 0f;
			m_bPaused = false;
			m_bPlaying = true;
		}

		public void Pause()
		{
			m_bPaused = m_bPlaying;
			m_bPlaying = false;
		}

		public void Stop()
		{
			m_bPlaying = false;
			m_bPaused = false;
			m_fTime = 0f;
		}

		internal override void OnAwake()
		{
			if (playOnAwake)
				Play();
		}

		// Sound runs in real time: Time.timeScale does not slow it, the pitch does.
		internal override void Advance()
		{
			if (!enabled || !m_bPlaying || loop)
				return;
			m_fTime += pitch / 30f;
			if (m_fTime >= clip.m_fLength)
				Stop();
		}

		internal override void CopyFrom(Component src)
		{
			base.CopyFrom(src);
			AudioSource a = (AudioSource)src;
			clip = a.clip;
			loop = a.loop;
			pitch = a.pitch;
			volume = a.volume;
			playOnAwake = a.playOnAwake;
		}
	}

	public class ParticleSystem : Component
	{
		const float HIT_RANGE = 30f;

		bool m_bPlaying;

		public bool enableEmission { get; set; } = true;
		public int maxParticles { get; set; } = 1000;
		public bool isPlaying { get { return m_bPlaying; } }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.m_bPlaying = true;
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem ps in Systems(withChildren))
				ps.m_bPlaying = false;
		}

		// No particle is kept, so there is nothing to clear.
		public void Clear(bool withChildren)
		{
		}

		List<ParticleSystem> Systems(bool withChildren)
		{
			List<ParticleSystem> list = new List<ParticleSystem>();
			if (!withChildren)
			{
				list.Add(this);
				return list;
			}
			List<GameObject> gos = new List<GameObject>();
			transform.Collect(gos);
			foreach (GameObject go in gos)
				list.AddRange(go.GetComponents<ParticleSystem>());
			return list;
		}

		// While emitting, the stream hits the nearest solid collider ahead along forward (not one of
		// its own object tree) once a frame.
		internal override void Advance()
		{
			if (!m_bPlaying || !enableEmission)
				return;

			Ray ray = new Ray(transform.position, transform.forward);
			Transform root = transform.root;
			Collider hit = null;
			float fNearest = HIT_RANGE;
			foreach (Collider c in Physics.LiveColliders())
			{
				float fDist;
				if (c.isTrigger || c.transform.root == root || !c.bounds.IntersectRay(ray, out fDist) || fDist > fNearest)
					continue;
				hit = c;
				fNearest = fDist;
			}
			if ((object)hit != null)
				Engine.SendToObject(m_gameObject, "OnParticleCollision", hit.m_gameObject);
		}

		internal override void CopyFrom(Component src)
		{
			ParticleSystem ps = (ParticleSystem)src;
			enableEmission = ps.enableEmission;
			maxParticles = ps.maxParticles;
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> m_dicFloat = new Dictionary<string, float>();

		internal Material()
		{
		}

		internal Material(Material src)
		{
			color = src.color;
			m_dicFloat = new Dictionary<string, float>(src.m_dicFloat);
		}

		public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

		public void SetFloat(string propertyName, float value)
		{
			m_dicFloat[propertyName] = value;
		}
	}

	public class Renderer : Component
	{
		Material[] m_materials = { new Material() };

		public bool enabled { get; set; } = true;
		public Material material { get { return m_materials[0]; } }
		public Material[] materials { get { return (Material[])m_materials.Clone(); } }
		/// <summary>
		/// The bounds here are a box of the absolute lossy scale centred on the position, unlike
		/// Unity, which gives the world-space box around the rendered mesh.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, Physics.Abs(transform.lossyScale)); } }

		internal override void CopyFrom(Component src)
		{
			Renderer r = (Renderer)src;
			enabled = r.enabled;
			m_materials = new Material[r.m_materials.Length];
			for (int i = 0; i < m_materials.Length; i++)
				m_materials[i] = new Material(r.m_materials[i]);
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		/// <summary>
		/// Width and height are ignored in this stub, unlike Unity, which creates a texture of that
		/// size.
		/// </summary>
		public Texture2D(int width, int height)
		{
		}
	}

	public class TextAsset : Object
	{
		readonly string m_strText;

		internal TextAsset(string name, string text)
		{
			m_strName = name;
			m_strText = text;
		}

		public string text { get { return m_strText; } }
	}
}
