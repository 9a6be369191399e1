// Stand-in for the Unity engine's components (Unity can't be had here): a plain model that lets the
// scripts run, with only the members that the scripts, the start and the tests call.
using System.Collections.Generic;
using N = System.Numerics;

namespace UnityEngine {
	/// <summary>World position and rotation; children keep their place relative to their parent.</summary>
	public class Transform : Component {
		Vector3 world_position;
		Quaternion world_rotation = Quaternion.identity;
		Transform parent_transform;
		readonly List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get => world_position;
			set {
				Vector3 moved = value - world_position;
				world_position = value;
				foreach (Transform child in children) child.position = child.position + moved;
			}
		}

		public Quaternion rotation {
			get => world_rotation;
			set {
				N.Quaternion turn = value.q * N.Quaternion.Inverse(world_rotation.q);
				world_rotation = value;
				foreach (Transform child in children) {
					child.position = world_position + new Vector3(N.Vector3.Transform((child.position - world_position).n, turn));
					child.rotation = new Quaternion(turn * child.rotation.q);
				}
			}
		}

		/// <summary>Keeps the world position, as Unity does.</summary>
		public Transform parent {
			get => parent_transform;
			set {
				parent_transform?.children.Remove(this);
				parent_transform = value;
				value?.children.Add(this);
			}
		}

		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 InverseTransformPoint(Vector3 point) {
			N.Vector3 local = N.Vector3.Transform((point - position).n, N.Quaternion.Inverse(rotation.q));
			return new Vector3(local / localScale.n);
		}
	}

	public enum ForceMode { VelocityChange }

	/// <summary>Moves by its velocity and turns by its angular velocity each frame; no gravity, mass 1.</summary>
	public class Rigidbody : Component {
		public Vector3 velocity;
		public float drag;
		internal Vector3 angular_velocity;
		const float angular_drag = 0.05f; // Unity's default

		public void AddForce(float x, float y, float z, ForceMode mode) {
			velocity = velocity + new Vector3(x, y, z);
		}

		/// <summary>A torque over one frame, on a unit inertia.</summary>
		public void AddTorque(float x, float y, float z) {
			angular_velocity = angular_velocity + new Vector3(x, y, z) * Time.deltaTime;
		}

		public Vector3 GetPointVelocity(Vector3 point) => velocity + new Vector3(N.Vector3.Cross(angular_velocity.n, (point - transform.position).n));

		internal void move(float dt) {
			velocity = velocity * System.Math.Max(0, 1 - drag * dt);
			transform.position = transform.position + velocity * dt;
			angular_velocity = angular_velocity * (1 - angular_drag * dt);
			float turn = angular_velocity.n.Length();
			if (turn > 0) {
				N.Quaternion step = N.Quaternion.CreateFromAxisAngle(angular_velocity.n / turn, turn * dt);
				transform.rotation = new Quaternion(step * transform.rotation.q);
			}
		}
	}

	public class Collider : Component {
		public bool isTrigger;
	}

	public class SphereCollider : Collider {
		public float radius = 0.5f;
	}

	/// <summary>What OnCollisionEnter is told: the other object.</summary>
	public class Collision {
		public GameObject gameObject { get; }
		public Transform transform => gameObject.transform;

		internal Collision(GameObject other) {
			gameObject = other;
		}
	}

	public class Material : Object {
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Color color {
			get => GetColor("_Color");
			set => SetColor("_Color", value);
		}

		public void SetColor(string name, Color value) {
			colors[name] = value;
		}

		public Color GetColor(string name) => colors.GetValueOrDefault(name);
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class Animator : Component {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public void SetBool(string name, bool value) {
			bools[name] = value;
		}

		public bool GetBool(string name) => bools.GetValueOrDefault(name);
	}

	public class TextMesh : Component {
		public string text;
	}

	public static class Time {
		public static float deltaTime => Engine.frame_time;
		public static float time => (float)Engine.now;
	}

	public class WaitForSeconds {
		internal readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Coroutine {}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();

		public static void SetInt(string key, int value) {
			values[key] = value;
		}

		public static int GetInt(string key, int default_value) => values.GetValueOrDefault(key, default_value);
	}
}
