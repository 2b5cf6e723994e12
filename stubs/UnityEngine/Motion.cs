// Stand-in for the Unity engine (UnityEngine): physics, animation, particles and navigation, as
// plain as the scripts allow: box colliders, clips timed by their length, an agent that walks
// straight to its destination.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal virtual Vector3 Extents { get { return Vector3.zero; } }

		// The world-space bounds of the box, as axis-aligned min and max.
		internal (Vector3, Vector3) Bounds()
		{
			Vector3 e = Extents, p = transform.position;
			Quaternion r = transform.rotation;
			Vector3 reach = Abs(r * new Vector3(e.x, 0, 0)) + Abs(r * new Vector3(0, e.y, 0)) + Abs(r * new Vector3(0, 0, e.z));
			return (p - reach, p + reach);
		}

		internal bool Overlaps(Collider other)
		{
			(Vector3 a0, Vector3 a1) = Bounds();
			(Vector3 b0, Vector3 b1) = other.Bounds();
			return a0.x <= b1.x && b0.x <= a1.x && a0.y <= b1.y && b0.y <= a1.y && a0.z <= b1.z && b0.z <= a1.z;
		}

		private static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }
	}

	// A box of its size around its object, turned with it.
	public class BoxCollider : Collider
	{
		public Vector3 size { get; set; } = Vector3.one;

		internal override Vector3 Extents { get { return size / 2; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		// The nearest collider on an active object that the ray meets within maxDistance.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.PositiveInfinity };
			foreach (Component c in Host.components)
			{
				Collider collider = c as Collider;
				if (collider == null || !collider.gameObject.activeInHierarchy) continue;
				Quaternion back = Quaternion.Inverse(collider.transform.rotation);
				Vector3 o = back * (ray.origin - collider.transform.position), d = back * ray.direction, e = collider.Extents;
				float near = 0, far = maxDistance;
				if (Slab(o.x, d.x, e.x, ref near, ref far) && Slab(o.y, d.y, e.y, ref near, ref far) && Slab(o.z, d.z, e.z, ref near, ref far) && near < hitInfo.distance)
					hitInfo = new RaycastHit { collider = collider, distance = near, point = ray.origin + ray.direction * near };
			}
			return hitInfo.collider != null;
		}

		private static bool Slab(float origin, float dir, float extent, ref float near, ref float far)
		{
			if (Math.Abs(dir) < 1e-8f) return Math.Abs(origin) <= extent;
			float t0 = (-extent - origin) / dir, t1 = (extent - origin) / dir;
			near = Math.Max(near, Math.Min(t0, t1));
			far = Math.Min(far, Math.Max(t0, t1));
			return near <= far;
		}
	}

	public class AnimationClip : Object
	{
		public float length { get; set; } = 1;
	}

	public class AudioClip : Object { }

	public class AnimationState
	{
		public string name { get; internal set; }
		public float length { get; internal set; }
		public float time { get; set; }
		public float speed { get; set; } = 1;
		public bool enabled { get; set; }
	}

	// Clips play once: a clip stops and rewinds when its time passes its length.
	public class Animation : Behaviour, IEnumerable
	{
		private readonly List<AnimationState> states = new List<AnimationState>();

		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return states.Exists(s => s.enabled); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			states.Add(new AnimationState { name = newName, length = clip.length });
			if (this.clip == null) this.clip = clip;
		}

		public bool Play() { return clip != null && Play(clip.name); }

		// Stops the others; a clip that is playing already goes on without rewinding.
		public bool Play(string animation)
		{
			AnimationState state = states.Find(s => s.name == animation);
			if (state == null) return false;
			foreach (AnimationState s in states)
				if (s != state) { s.enabled = false; s.time = 0; }
			state.enabled = true;
			return true;
		}

		public void Rewind() { foreach (AnimationState s in states) s.time = 0; }

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }

		internal override void Tick(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled) continue;
				s.time += dt * s.speed;
				if (s.time >= s.length) { s.enabled = false; s.time = 0; }
			}
		}

		internal override string Describe()
		{
			AnimationState playing = states.Find(s => s.enabled);
			return playing != null ? "playing " + playing.name : null;
		}
	}

	public struct AnimatorStateInfo { }

	// The stand-in's Animator has no state machine, so it is never in a transition.
	public struct AnimatorTransitionInfo
	{
		public bool IsUserName(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
		public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }

		// FNV-1a of the name: the same name always gives the same number.
		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name) hash = (hash ^ c) * 16777619;
			return (int)hash;
		}

		internal override string Describe()
		{
			List<string> on = new List<string>();
			foreach (KeyValuePair<string, bool> b in bools)
				if (b.Value) on.Add(b.Key);
			return "animator [" + string.Join(" ", on) + "]";
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public Color startColor { get; set; } = Color.white;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		internal override string Describe() { return isPlaying ? "particles playing" : null; }
	}

	public class ParticleEmitter : Component
	{
		public int particleCount { get; private set; }

		public void Emit() { particleCount++; }
		public void ClearParticles() { particleCount = 0; }

		internal override string Describe() { return particleCount > 0 ? "particles " + particleCount : null; }
	}

	// Walks straight toward its destination at speed; Stop halts it until a new destination is set.
	public class NavMeshAgent : Behaviour
	{
		private Vector3 target;
		private bool moving;

		public float speed { get; set; } = 3.5f;
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public Vector3 destination { get { return target; } set { target = value; moving = true; } }
		public float remainingDistance { get { return moving ? Vector3.Distance(transform.position, target) : 0; } }

		public void Stop() { moving = false; }

		internal override void Tick(float dt)
		{
			Vector3 way = target - transform.position;
			if (!enabled || !moving || way.magnitude < 1e-4f) return;
			if (updateRotation) transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0, way.z));
			if (updatePosition) transform.position = way.magnitude <= speed * dt ? target : transform.position + way.normalized * speed * dt;
		}
	}
}
