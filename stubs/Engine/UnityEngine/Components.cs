// Stand-in for UnityEngine's built-in components: Camera, Renderer/MeshRenderer, Collider/BoxCollider, Rigidbody,
// TextMesh, GUIElement/GUIText/GUITexture, Animation, and Physics raycasts with LayerMask, written from the callers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 5f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public static Camera main
		{
			get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}
		Rect Pixels { get { return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); } }
		/// <summary>
		/// Orthographic only: orthographicSize always sets the half height and there is no
		/// perspective mode, although perspective is Unity's default for a new camera.
		/// </summary>
		float HalfWidth { get { return orthographicSize * Pixels.width / Pixels.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Rect px = Pixels;
			var local = new Vector3(((p.x - px.x) / px.width - 0.5f) * 2f * HalfWidth, ((p.y - px.y) / px.height - 0.5f) * 2f * orthographicSize, p.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			return new Vector3(local.x / (2f * HalfWidth) + 0.5f, local.y / (2f * orthographicSize) + 0.5f, local.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p); Rect px = Pixels;
			return new Vector3(px.x + v.x * px.width, px.y + v.y * px.height, v.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0.3f)), transform.rotation * Vector3.forward);
		}
	}

	public class Material : Object
	{
		public Texture mainTexture;
		Dictionary<string, float> floats = new Dictionary<string, float>();
		public Material() { name = "Default-Material"; }
		public Material(Material source)
		{
			name = source.name + " (Instance)"; mainTexture = source.mainTexture;
			floats = new Dictionary<string, float>(source.floats);
		}
		public void SetFloat(string property, float value) { floats[property] = value; }
	}

	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		Material shared;
		[NonSerialized] bool own;
		// As in Unity, reading material gives this renderer its own copy of a shared material.
		public Material material
		{
			get
			{
				if (!own) { shared = shared == null ? new Material() : new Material(shared); own = true; }
				return shared;
			}
			set { shared = value; own = false; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		/// <summary>
		/// Only BoxCollider overrides this, so raycasts hit no other collider shape, while Unity's
		/// Physics.Raycast tests every collider kind.
		/// </summary>
		internal virtual bool Hit(Ray ray, out float distance) { distance = 0; return false; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		internal override bool Hit(Ray ray, out float distance)
		{
			Vector3 o = transform.InverseTransformPoint(ray.origin), d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			distance = 0;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - size[i] / 2f, hi = center[i] + size[i] / 2f;
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < lo || o[i] > hi) return false; continue; }
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2)); far = Math.Min(far, Math.Max(t1, t2));
			}
			if (near > far || far < 0) return false;
			// A ray that starts inside the box hits it at distance 0, while Unity's
			// Physics.Raycast does not report colliders that contain the ray's origin.
			distance = Math.Max(near, 0f);
			return true;
		}
	}

	public class Collision { }

	public sealed class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool isKinematic;
		Vector3 force;
		public void AddForce(Vector3 f) { force += f; }
		/// <summary>
		/// There is no useGravity or drag: each body that is not kinematic falls under
		/// Physics.gravity and keeps its speed, while Unity lets gravity be switched off for each
		/// body.
		/// </summary>
		internal void Simulate(float dt)
		{
			if (!isKinematic)
			{
				velocity += (Physics.gravity + force / mass) * dt;
				transform.position += velocity * dt;
				Collide();
			}
			force = Vector3.zero;
		}
		// Contacts: each enabled box collider of this body is pushed out of every other enabled box it overlaps (world
		// axes, rotation ignored) along the shallower of x and y, and the speed into that box stops; a body already
		// moving out is left as it is.
		void Collide()
		{
			BoxCollider[] mine = GetComponentsInChildren<BoxCollider>();
			Object[] all = FindObjectsOfType(typeof(BoxCollider));
			foreach (BoxCollider a in mine)
				foreach (BoxCollider b in all)
				{
					if (!a.enabled || !b.enabled || Array.IndexOf(mine, b) >= 0)
						continue;
					Vector3 pa = a.transform.TransformPoint(a.center), pb = b.transform.TransformPoint(b.center);
					Vector3 sa = Vector3.Scale(a.size, a.transform.lossyScale), sb = Vector3.Scale(b.size, b.transform.lossyScale);
					float[] o = new float[3];
					for (int i = 0; i < 3; i++)
						o[i] = (Math.Abs(sa[i]) + Math.Abs(sb[i])) / 2 - Math.Abs(pa[i] - pb[i]);
					if (o[0] <= 0 || o[1] <= 0 || o[2] <= 0)
						continue;
					Vector3 d = o[0] < o[1] ? new Vector3(pa.x < pb.x ? -o[0] : o[0], 0, 0) : new Vector3(0, pa.y <= pb.y ? -o[1] : o[1], 0);
					if (d.x * velocity.x > 0 || d.y * velocity.y > 0)
						continue;
					transform.position += d;
					velocity = new Vector3(d.x != 0 ? 0 : velocity.x, d.y != 0 ? 0 : velocity.y, velocity.z);
				}
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public const int DefaultRaycastLayers = ~(1 << 2);
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (GameObject g in Engine.SceneObjects())
				if (g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0)
					foreach (Collider c in g.comps.OfType<Collider>())
						if (c.enabled && c.Hit(ray, out float d) && d <= best)
						{
							best = d;
							hit = new RaycastHit { collider = c, point = ray.GetPoint(d) };
						}
			return hit.collider != null;
		}
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast" };
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// Only these three built-in names resolve; any other, such as Water, UI or a project's own
		/// layer, gives -1, while Unity knows every defined layer.
		/// </summary>
		public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
	}

	public sealed class TextMesh : Component
	{
		public string text;
	}

	public class GUIElement : Behaviour
	{
		internal virtual Rect Inset { get { return new Rect(); } }
		// Screen rect, y up: position is in viewport units, a GUITexture's scale a share of the screen and pixelInset in
		// pixels; a GUIText's size comes from its text alone (about 8 x 19 pixels a letter).
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = this is GUITexture ? transform.localScale : Vector3.zero;
			Rect i = Inset;
			return new Rect(p.x * Screen.width - s.x * Screen.width / 2f + i.x, p.y * Screen.height - s.y * Screen.height / 2f + i.y,
				s.x * Screen.width + i.width, s.y * Screen.height + i.height);
		}
	}

	public sealed class GUITexture : GUIElement
	{
		public Texture texture;
		Rect inset;
		// As in Unity, a destroyed GUITexture's inset can be neither read nor set.
		public Rect pixelInset { get { ThrowIfDestroyed(); return inset; } set { ThrowIfDestroyed(); inset = value; } }
		void ThrowIfDestroyed() { if (destroyed) throw new InvalidOperationException("The object of type 'GUITexture' has been destroyed but you are still trying to access it."); }
		internal override Rect Inset { get { return pixelInset; } }
	}

	public sealed class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		internal override Rect Inset
		{
			get
			{
				string[] lines = (text ?? "").Split('\n');
				return new Rect(0, 0, lines.Max(l => l.Length) * 8f, lines.Length * 19f);
			}
		}
	}

	public class AnimationClip : Object
	{
		// Unity reads a clip's length from its curves; here a scene builder gives it, and what the curves set on the
		// animated object at a time in the clip (each frame while it plays, the last at its length).
		public float length { get; set; }
		public Action<GameObject, float> curves;
	}

	public sealed class AnimationState
	{
		public float speed = 1f;
		internal float time;
		internal bool playing;
		internal AnimationClip clip;
	}

	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		[NonSerialized] Dictionary<string, AnimationState> stateOf = new Dictionary<string, AnimationState>();
		IEnumerable<AnimationState> states { get { return clips.Keys.Select(k => this[k]); } }
		public AnimationState this[string name]
		{
			get
			{
				if (!stateOf.ContainsKey(name) && clips.TryGetValue(name, out AnimationClip c)) stateOf[name] = new AnimationState { clip = c };
				return stateOf.GetValueOrDefault(name);
			}
		}
		public void AddClip(AnimationClip clip, string name) { clips[name] = clip; }
		public bool isPlaying { get { return states.Any(s => s.playing); } }
		public bool Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
			{
				Debug.LogWarning("Animation: no clip named " + name);
				return false;
			}
			foreach (AnimationState o in states) o.playing = false;
			// The clip restarts from time 0 even if it is already playing, while Unity's Play
			// stops the other clips but does not rewind one that is already playing.
			s.time = 0f; s.playing = true;
			return true;
		}
		public void Stop() { foreach (AnimationState s in states) { s.playing = false; s.time = 0f; } }
		internal void Advance(float dt)
		{
			if (!enabled) return;
			foreach (AnimationState s in states.Where(x => x.playing))
			{
				// There is no wrap mode: every clip plays once and stops at its length, unlike
				// Unity clips set to loop.
				if ((s.time += dt * s.speed) >= s.clip.length) s.playing = false;
				if (s.clip.curves != null) s.clip.curves(gameObject, Mathf.Min(s.time, s.clip.length));
			}
		}
	}
}
