// Stand-in for Unity's physics, navigation and animation (UnityEngine, UnityEngine.AI): sphere colliders,
// rigidbodies moved by their velocity, contact messages, raycasts, an agent that walks straight to its
// destination, and an Animator that keeps its parameters and fires clip events. Plain, not Unity's.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Behaviour
	{
		/// <summary>
		/// Unity's Collider base class has no radius. Here every collider is a sphere of this
		/// radius around its transform's position.
		/// </summary>
		public float radius = 0.5f;
		public bool isTrigger;
		public Rigidbody attachedRigidbody => GetComponent<Rigidbody> ();
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public float mass = 1;
		public Vector3 velocity;
		/// <summary>
		/// Unity's default force mode queues the change for the next physics step. This stub
		/// changes velocity at once, by force times the fixed step over mass.
		/// </summary>
		public void AddForce (Vector3 force) => velocity += force * Time.fixedDeltaTime / mass;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform => collider.transform;
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int (LayerMask m) => m.value;
		public static implicit operator LayerMask (int v) => new LayerMask { value = v };
	}

	public static class Physics
	{
		internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)> ();

		static List<Collider> Colliders (int mask) => Engine.Live<Collider> ().Where (c => c.enabled && (mask & 1 << c.gameObject.layer) != 0).ToList ();

		// The nearest collider along the ray within the distance; one that holds the origin is not hit.
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity, int layerMask = ~0)
		{
			hit = default;
			direction = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Colliders (layerMask)) {
				Vector3 oc = origin - c.transform.position;
				float b = Vector3.Dot (oc, direction), q = oc.sqrMagnitude - c.radius * c.radius, disc = b * b - q;
				if (q <= 0 || disc < 0)
					continue;
				float t = -b - Mathf.Sqrt (disc);
				if (t >= 0 && t <= best) {
					best = t;
					hit = new RaycastHit { collider = c, point = origin + direction * t, distance = t };
				}
			}
			return hit.collider != null;
		}

		public static bool Raycast (Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = ~0) => Raycast (origin, direction, out _, maxDistance, layerMask);

		public static Collider[] OverlapSphere (Vector3 position, float radius, int layerMask = ~0) =>
			Colliders (layerMask).Where (c => Vector3.Distance (position, c.transform.position) <= radius + c.radius).ToArray ();

		// One fixed step: bodies and agents move, then new contacts send their messages.
		internal static void Step ()
		{
			// Unity pulls non-kinematic bodies down by gravity by default. Here they move by their
			// velocity alone.
			foreach (Rigidbody rb in Engine.Live<Rigidbody> ())
				if (!rb.isKinematic)
					rb.transform.position += rb.velocity * Time.fixedDeltaTime;
			foreach (AI.NavMeshAgent agent in Engine.Live<AI.NavMeshAgent> ())
				agent.Move ();
			List<Collider> all = Colliders (~0);
			var now = new HashSet<(Collider, Collider)> ();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all [i], b = all [j];
					if (a.attachedRigidbody == null && b.attachedRigidbody == null)
						continue;
					Vector3 d = b.transform.position - a.transform.position;
					if (d.magnitude >= a.radius + b.radius)
						continue;
					now.Add ((a, b));
					if (contacts.Contains ((a, b)))
						continue;
					if (a.isTrigger || b.isTrigger) {
						Engine.SendToObject (a.gameObject, "OnTriggerEnter", b);
						Engine.SendToObject (b.gameObject, "OnTriggerEnter", a);
					} else {
						var point = new[] { new ContactPoint { point = a.transform.position + d.normalized * a.radius } };
						Engine.SendToObject (a.gameObject, "OnCollisionEnter", new Collision { collider = b, contacts = point });
						Engine.SendToObject (b.gameObject, "OnCollisionEnter", new Collision { collider = a, contacts = point });
					}
				}
			// Only enter messages and OnTriggerExit are sent. Unity also sends OnCollisionExit and
			// the Stay messages, which this stub never does.
			foreach (var (a, b) in contacts)
				if (!now.Contains ((a, b)) && (a.isTrigger || b.isTrigger) && a && b) {
					Engine.SendToObject (a.gameObject, "OnTriggerExit", b);
					Engine.SendToObject (b.gameObject, "OnTriggerExit", a);
				}
			contacts = now;
		}
	}

	public class Animator : Behaviour
	{
		[System.Serializable]
		public class ClipEvent
		{
			public string trigger, method;
			public float seconds;
		}

		public List<ClipEvent> events = new List<ClipEvent> ();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object> ();
		readonly HashSet<string> triggers = new HashSet<string> ();

		// A clip event: so many seconds after the trigger (null: the default state, when the object
		// becomes active) the named method is called on the object, as an animation event does.
		public void AddEvent (string trigger, float seconds, string method) => events.Add (new ClipEvent { trigger = trigger, seconds = seconds, method = method });

		internal void Play (string trigger)
		{
			foreach (ClipEvent e in events.Where (e => e.trigger == trigger))
				Engine.timers.Add (new Engine.Timer { target = gameObject, method = e.method, at = Time.time + e.seconds });
		}

		public void SetTrigger (string name)
		{
			// A trigger stays in the set from then on. Unity's Animator clears a trigger once a
			// transition uses it.
			triggers.Add (name);
			Play (name);
		}

		public bool IsTriggerSet (string name) => triggers.Contains (name);
		public void SetBool (string name, bool value) => parameters [name] = value;
		public bool GetBool (string name) => parameters.TryGetValue (name, out object v) && (bool)v;
		public void SetInteger (string name, int value) => parameters [name] = value;
		public int GetInteger (string name) => parameters.TryGetValue (name, out object v) ? (int)v : 0;
	}
}

namespace UnityEngine.AI
{
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		public bool updateRotation = true;
		Vector3 target;
		bool hasPath;

		public Vector3 destination {
			get => hasPath ? target : transform.position;
			set {
				target = value;
				hasPath = true;
			}
		}

		// Straight toward the destination, stopping within stoppingDistance.
		internal void Move ()
		{
			if (!enabled || !hasPath)
				return;
			Vector3 to = target - transform.position;
			float d = to.magnitude;
			if (d <= stoppingDistance)
				return;
			transform.position += to / d * Mathf.Min (speed * Time.fixedDeltaTime, d - stoppingDistance);
			if (updateRotation && (to.x != 0 || to.z != 0))
				transform.rotation = Quaternion.LookRotation (new Vector3 (to.x, 0, to.z));
		}
	}
}
