/*
 * Runs one zombie. Start adds it to GameController.ZombieArray, the list the bots scan, and death
 * takes it out. Each Update picks the nearest living survivor in sight, or any once alarmed, and
 * either stops and hits it every AttackLatency seconds, pushing it through PlayerBase's back-force
 * fields, or runs at it. With no target it wanders or stands. ApplyDamage is how weapons hurt it:
 * it alarms the zombie, credits the shooter's statistics, and at death raises OnDestroy and starts
 * the body's fade.
 */
using UnityEngine;
using UnityEngine.AI;

public class ZombieController : MonoBehaviour
{
	// Hit effect the weapons instantiate
	public GameObject Blood;

	public float Health = 100, MaxHealth = 100;
	public bool Boss;

	public float SeeDistance = 20f;
	// Wanders while it sees no one
	public bool Ramble = true;
	public bool RandomRotationAtStart = true;
	// Comes at a far survivor on a curve
	public bool CurveDestination = true;

	public float Damage = 10f;
	public float AttackDistance = 2f;
	// Seconds between attacks
	public float AttackLatency = 1f;

	public float RunSpeed = 4f, WalkSpeed = 1f;

	public delegate void OnDestroyEvent();
	// Raised once, when it dies
	public event OnDestroyEvent OnDestroy;

	// The push a hit survivor gets: distance per physics step, see PlayerBase
	const float BackForce = 0.2f;
	// Nearer than this it comes straight
	const float CurveDistance = 10f;

	private NavMeshAgent agent;
	private Animator animator;
	private bool alarmed;
	private bool dead;
	private float attackTime;
	private float rambleTime;
	// Sideways share of the distance for the curve
	private float curve;

	void Awake ()
	{
		agent = GetComponent<NavMeshAgent> ();
		animator = GetComponent<Animator> ();
		// Fixed for the zombie's life, so its curve always bends to the same side.
		curve = Random.Range (-0.5f, 0.5f);
	}

	void Start ()
	{
		// In Start, so a zombie built inactive joins the list only once it is switched on.
		GameController.ZombieArray.Add (this);
		if (RandomRotationAtStart)
			transform.rotation = Quaternion.Euler (0, Random.Range (0f, 360f), 0);
	}

	void Update ()
	{
		if (dead)
			return;

		// attackTime starts at 0, so the first hit lands as soon as the zombie is in reach.
		if (attackTime > 0f)
			attackTime -= Time.deltaTime;

		PlayerBase target = GetTarget ();
		if (target != null)
		{
			float distance = Vector3.Distance (transform.position, target.transform.position);
			if (distance <= AttackDistance)
			{
				agent.destination = transform.position;
				transform.LookAt (new Vector3 (target.transform.position.x, transform.position.y, target.transform.position.z));
				SetAnimation ("Attack");
				if (attackTime <= 0f)
				{
					attackTime = AttackLatency;
					// Health stops at 0, but damageReceived counts the full Damage.
					target.Health = Mathf.Max (0f, target.Health - Damage);
					target.damageReceived += Damage;
					target.back_force = BackForce;
					// The push points away from the zombie along the ground.
					target.back_force_vec = (target.transform.position - transform.position);
					target.back_force_vec.y = 0f;
					target.back_force_vec.Normalize ();
				}
			}
			else
			{
				Vector3 destination = target.transform.position;
				// The sideways vector is as long as the distance: a target 20 ahead with curve
				// 0.25 aims 5 units to one side, the bend shrinks as the zombie closes in, and
				// within 10 units it comes straight.
				if (CurveDestination && distance > CurveDistance)
					destination += Vector3.Cross (Vector3.up, destination - transform.position) * curve;
				agent.speed = RunSpeed;
				agent.destination = destination;
				SetAnimation ("Run");
			}
		}
		else if (Ramble)
		{
			rambleTime -= Time.deltaTime;
			if (rambleTime <= 0f)
			{
				rambleTime = Random.Range (3f, 8f);
				agent.speed = WalkSpeed;
				agent.destination = transform.position + new Vector3 (Random.Range (-5f, 5f), 0, Random.Range (-5f, 5f));
			}
			// It shows Walk until it is within stopping distance plus 0.1 of the wander point.
			SetAnimation (Vector3.Distance (transform.position, agent.destination) > agent.stoppingDistance + 0.1f ? "Walk" : "Idle");
		}
		else
		{
			agent.destination = transform.position;
			SetAnimation ("Idle");
		}
	}

	// The nearest living survivor it sees, or any once alarmed
	PlayerBase GetTarget ()
	{
		PlayerBase target = null;
		float best = 0f;
		// Player is checked first, and CPU replaces it only when strictly nearer.
		foreach (PlayerBase p in new PlayerBase[] { GameController.Player, GameController.CPU })
		{
			if (p == null || p.Health <= 0f)
				continue;
			float d = Vector3.Distance (transform.position, p.transform.position);
			if ((alarmed || d <= SeeDistance) && (target == null || d < best))
			{
				target = p;
				best = d;
			}
		}
		return target;
	}

	void SetAnimation (string state)
	{
		animator.SetBool ("Idle", state == "Idle");
		animator.SetBool ("Walk", state == "Walk");
		animator.SetBool ("Run", state == "Run");
		animator.SetBool ("Attack", state == "Attack");
	}

	// Hunts the survivors at any distance
	public void Alarm ()
	{
		alarmed = true;
	}

	public void ApplyDamage (float damage, Vector3 push, string shooter)
	{
		if (dead)
			return;

		// Any shooter other than "Player" is credited to the CPU.
		PlayerBase by = shooter == "Player" ? (PlayerBase)GameController.Player : GameController.CPU;

		Health -= damage;
		// The push moves the transform directly, outside the agent.
		transform.position += push;
		alarmed = true;
		if (Boss && by != null)
			by.bossesDamage += damage;

		if (Health <= 0f)
		{
			dead = true;
			// A kill counts once, because dead makes later hits return at the top.
			if (by != null)
				by.infectedKilled++;
			if (OnDestroy != null)
				OnDestroy ();
			GameController.ZombieArray.Remove (this);
			agent.enabled = false;
			GetComponent<Collider> ().enabled = false;
			// An empty name clears all four animator flags.
			SetAnimation (string.Empty);
			// The body fades and is removed; long-lived zombies have lost this component and stay
			if (GetComponent<TimedDestructor> () != null)
				GetComponent<TimedDestructor> ().enabled = true;
		}
	}
}
