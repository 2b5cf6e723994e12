// Stand-in for the Unity engine (UnityEngine): the host's part. Unity loads the scene, runs its
// frames, feeds the player's input and draws the picture; here the start and the tests do that
// through this class, and Picture() is the renderer's stand-in: a text picture of the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		internal sealed class Invoke
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float next;
			internal float rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invoke> invokes = new List<Invoke>();
		internal static readonly List<string> boxes = new List<string>();
		private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		private static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// Errors logged since the last Reset, exceptions thrown by scripts among them.
		public static int errors;

		// Empties the scene and starts time, preferences, input and screen afresh.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			coroutines.Clear();
			invokes.Clear();
			boxes.Clear();
			touching.Clear();
			PlayerPrefs.values.Clear();
			Time.time = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Input.acceleration = Vector3.zero;
			Input.Clear();
			Screen.width = 480;
			Screen.height = 800;
			errors = 0;
		}

		// The mouse goes down at a screen point (origin bottom left) in the next frame.
		public static void Press(float x, float y)
		{
			Input.mouseDown = true;
			Input.mousePosition = new Vector3(x, y, 0);
		}

		public static void KeyDown(KeyCode key) { Input.keys.Add(key); }

		// One touch in the next frame.
		public static void Touch(TouchPhase phase, Vector2 deltaPosition)
		{
			Input.touches.Add(new Touch { phase = phase, deltaPosition = deltaPosition });
		}

		public static void Tilt(float x, float y) { Input.acceleration = new Vector3(x, y, -1); }

		public static void Run(float seconds, float dt = 1 / 30f)
		{
			for (float t = 0; t < seconds - dt / 2; t += dt) Frame(dt);
		}

		// One frame of dt seconds, in Unity's order.
		public static void Frame(float dt)
		{
			Time.deltaTime = dt;
			Time.time += dt;
			Time.frameCount++;
			for (int i = 0; i < components.Count; i++)
			{
				MonoBehaviour b = components[i] as MonoBehaviour;
				if (b == null || b.awake || !b.gameObject.activeInHierarchy) continue;
				b.awake = true;
				Call(b, "Awake");
				if (b.enabled) Call(b, "OnEnable");
			}
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && Live(b))
				{
					b.started = true;
					Call(b, "Start");
				}
			RaycastHit hit;
			if (Input.mouseDown && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, float.PositiveInfinity))
				SendTo(hit.collider.gameObject, "OnMouseDown");
			Send("Update");
			foreach (Coroutine c in coroutines.ToArray())
				if (c.frame < Time.frameCount && (!c.owner || !c.owner.gameObject.activeInHierarchy || !Step(c)))
					coroutines.Remove(c);
			foreach (Invoke v in invokes.ToArray())
				if (Live(v.owner) && Time.time >= v.next)
				{
					v.next += v.rate;
					Call(v.owner, v.method);
				}
			foreach (Component c in components.ToArray())
				if (c.gameObject.activeInHierarchy) c.Tick(dt);
			Collide();
			Send("LateUpdate");
			boxes.Clear();
			Send("OnGUI");
			Input.Clear();
		}

		// A text picture of the scene: one line an active object, then the GUI boxes and buttons drawn.
		public static string Picture()
		{
			StringBuilder text = new StringBuilder();
			foreach (GameObject go in objects)
			{
				if (!go.activeInHierarchy) continue;
				text.Append(go.name).Append(" pos ").Append(go.transform.position).Append(" rot ").Append(go.transform.rotation);
				foreach (Component c in go.components)
				{
					string shown = c.Describe();
					if (shown != null) text.Append(' ').Append(shown);
				}
				text.AppendLine();
			}
			foreach (string box in boxes) text.AppendLine(box);
			return text.ToString();
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> all = new List<MonoBehaviour>();
			foreach (Component c in components)
				if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
			return all;
		}

		private static bool Live(MonoBehaviour b) { return b && b.awake && b.enabled && b.gameObject.activeInHierarchy; }

		private static void Send(string message)
		{
			foreach (MonoBehaviour b in Behaviours())
				if (b.started && Live(b)) Call(b, message);
		}

		internal static bool Step(Coroutine c)
		{
			try { return c.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); return false; }
		}

		// Calls a script's method of that name taking args, private ones too, as Unity sends its
		// messages; an exception is logged and the frame goes on. False when there is no such method.
		internal static bool Call(Component c, string name, params object[] args)
		{
			MethodInfo method;
			(Type, string, int) key = (c.GetType(), name, args.Length);
			if (!methods.TryGetValue(key, out method))
			{
				for (Type t = c.GetType(); t != null && method == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length == args.Length) method = m;
				methods[key] = method;
			}
			if (method == null) return false;
			try
			{
				if (args.Length == 1)
				{
					Type wanted = method.GetParameters()[0].ParameterType;
					if (!wanted.IsInstanceOfType(args[0]) && args[0] is IConvertible)
						args[0] = Convert.ChangeType(args[0], wanted, CultureInfo.InvariantCulture);
				}
				try { method.Invoke(c, args); }
				catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			}
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		// OnCollisionEnter on both objects in the frame two box colliders start to overlap.
		private static void Collide()
		{
			List<Collider> all = components.FindAll(c => c is Collider && c.gameObject.activeInHierarchy).ConvertAll(c => (Collider)c);
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					if (!all[i].Overlaps(all[j])) continue;
					now.Add((all[i], all[j]));
					if (touching.Contains((all[i], all[j]))) continue;
					SendTo(all[i].gameObject, "OnCollisionEnter", new Collision { gameObject = all[j].gameObject });
					SendTo(all[j].gameObject, "OnCollisionEnter", new Collision { gameObject = all[i].gameObject });
				}
			touching.Clear();
			touching.UnionWith(now);
		}

		// A message to the live scripts of one object, as Unity sends its input and physics messages.
		private static void SendTo(GameObject go, string message, params object[] args)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && Live((MonoBehaviour)c)) Call(c, message, (object[])args.Clone());
		}
	}
}
