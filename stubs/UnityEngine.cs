// Stand-in for the Unity engine's objects and frame loop (Unity can't be had here): one scene, the
// messages that Unity sends by name, Invoke, coroutines and a plain physics step, with only the
// members that the scripts, the iTween stand-in, the start and the tests call. Not Unity itself.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>Clones a GameObject with copies of its components, into the scene.</summary>
		public static T Instantiate<T>(T original) where T : Object {
			GameObject source = (GameObject)(Object)original;
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			copy.transform.position = source.transform.position;
			copy.transform.rotation = source.transform.rotation;
			copy.transform.localScale = source.transform.localScale;
			copy.SetActive(source.activeSelf);
			foreach (Component part in source.components.Where(c => !(c is Transform))) copy.attach((Component)part.MemberwiseClone());
			return (T)(Object)copy;
		}

		/// <summary>Takes a GameObject or a component out at the end of the frame.</summary>
		public static void Destroy(Object target) {
			Engine.doomed.Add(target);
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public void SetActive(bool value) {
			activeSelf = value;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new() {
			T part = new T();
			attach(part);
			return part;
		}

		internal void attach(Component part) {
			part.gameObject = this;
			components.Add(part);
			if (part is MonoBehaviour behaviour) {
				behaviour.started = false;
				behaviour.send("Awake");
			}
		}

		/// <summary>Calls the method on every behaviour of this object that has it.</summary>
		public void SendMessage(string method, object value = null) {
			foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.send(method, value);
		}

		public static GameObject Find(string name) => Engine.active().FirstOrDefault(o => o.name == name);

		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.active().Where(o => o.tag == tag).ToArray();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;

		public override string name {
			get => gameObject.name;
			set => gameObject.name = value;
		}

		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component {
		internal bool started;

		public void Invoke(string method, float time) {
			Engine.invokes.Add((this, method, Engine.now + time));
		}

		public void CancelInvoke(string method) {
			Engine.invokes.RemoveAll(i => i.behaviour == this && i.method == method);
		}

		public Coroutine StartCoroutine(string method, object value = null) {
			Engine.resume(new Engine.Routine { behaviour = this, steps = (IEnumerator)send(method, value) });
			return new Coroutine();
		}

		public static void print(object message) {
			System.Console.WriteLine(message);
		}

		/// <summary>Calls a message method by name, private ones too, as Unity finds them.</summary>
		internal object send(string method, object value = null) {
			MethodInfo found = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (found == null) return null;
			object[] args = found.GetParameters().Length == 0 ? null : new[] { value };
			return found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	/// <summary>The frame loop that Unity itself would run, over one scene.</summary>
	public static class Engine {
		internal const float frame_time = 0.02f;
		internal static double now;
		static long frame;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<(MonoBehaviour behaviour, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<Object> doomed = new List<Object>();
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
		const double early = 1e-6;

		internal class Routine {
			internal MonoBehaviour behaviour;
			internal IEnumerator steps;
			internal long wake_frame;
			internal double wake_time;
		}

		/// <summary>An empty scene at time 0, with PlayerPrefs cleared.</summary>
		public static void Reset() {
			scene.Clear();
			invokes.Clear();
			routines.Clear();
			doomed.Clear();
			touching.Clear();
			PlayerPrefs.values.Clear();
			now = 0;
			frame = 0;
		}

		public static void Run(float seconds) {
			for (int i = (int)System.Math.Round(seconds / frame_time); i > 0; i--) Step();
		}

		/// <summary>One frame: Start, FixedUpdate, physics, Update, then time moves on, due Invokes
		/// fire, coroutines resume and what was destroyed leaves the scene.</summary>
		public static void Step() {
			frame++;
			foreach (MonoBehaviour behaviour in behaviours().Where(b => !b.started)) {
				behaviour.started = true;
				behaviour.send("Start");
			}
			List<MonoBehaviour> running = behaviours().Where(b => b.started).ToList();
			foreach (MonoBehaviour behaviour in running) behaviour.send("FixedUpdate");
			physics();
			foreach (MonoBehaviour behaviour in running) behaviour.send("Update");
			now += frame_time;
			fire_invokes();
			foreach (Routine waiting in routines.Where(r => r.wake_frame < frame && r.wake_time <= now + early).ToList()) {
				routines.Remove(waiting);
				resume(waiting);
			}
			take_out_doomed();
		}

		internal static IEnumerable<GameObject> active() => scene.Where(o => o.activeSelf);

		static List<MonoBehaviour> behaviours() => active().SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

		static void fire_invokes() {
			while (true) {
				var due = invokes.Where(i => i.due <= now + early).OrderBy(i => i.due).FirstOrDefault();
				if (due.behaviour == null) return;
				invokes.Remove(due);
				due.behaviour.send(due.method);
			}
		}

		/// <summary>Runs a coroutine to its next yield: 0 or null waits a frame, WaitForSeconds its seconds.</summary>
		internal static void resume(Routine running) {
			if (!running.steps.MoveNext()) return;
			running.wake_frame = frame;
			running.wake_time = now + ((running.steps.Current as WaitForSeconds)?.seconds ?? 0);
			routines.Add(running);
		}

		/// <summary>Moves the bodies, then tells both objects of each pair of solid spheres that
		/// begins to overlap, one of them on a body.</summary>
		static void physics() {
			foreach (Rigidbody body in active().SelectMany(o => o.components.OfType<Rigidbody>()).ToList()) body.move(frame_time);
			List<SphereCollider> solid = active().SelectMany(o => o.components.OfType<SphereCollider>()).Where(c => !c.isTrigger).ToList();
			var overlapping = new HashSet<(SphereCollider, SphereCollider)>();
			for (int i = 0; i < solid.Count; i++) {
				for (int j = i + 1; j < solid.Count; j++) {
					SphereCollider a = solid[i], b = solid[j];
					if (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null) continue;
					if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius) continue;
					overlapping.Add((a, b));
					if (touching.Contains((a, b))) continue;
					a.gameObject.SendMessage("OnCollisionEnter", new Collision(b.gameObject));
					b.gameObject.SendMessage("OnCollisionEnter", new Collision(a.gameObject));
				}
			}
			touching = overlapping;
		}

		static void take_out_doomed() {
			foreach (Object target in doomed) {
				List<Component> gone;
				if (target is GameObject whole) {
					scene.Remove(whole);
					gone = whole.components;
				} else {
					Component part = (Component)target;
					part.gameObject.components.Remove(part);
					gone = new List<Component> { part };
				}
				invokes.RemoveAll(i => gone.Contains(i.behaviour));
				routines.RemoveAll(r => gone.Contains(r.behaviour));
			}
			doomed.Clear();
		}
	}
}
