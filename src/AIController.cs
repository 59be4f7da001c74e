using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class AIController : PlayerBase
{
	// While on, a WaypointController with this bot as Target leads it
	public bool UseWaypoints;
	public float SeeDistance = 25f;
	// How close it keeps to the player
	public float FollowDistance = 3f;
	// The kit shown on the bot
	public Renderer FirstAid;

	private NavMeshAgent agent;
	private GameObject otherPlayer;
	private Vector3 moveVec;

	void Start ()
	{
		agent = GetComponent<NavMeshAgent> ();
	}

	void Update ()
	{
		if (!GetHasFirstAid ())
			FirstAid.enabled = false;

		// Out of the fight once its health has run out: it stands, and its weapons stop with its swing; what it scored stays
		if (Health <= 0f)
		{
			agent.enabled = false;
			GetComponent<AIWeaponController> ().GetCurrentWeaponObject ()._time = 0f;
			GetComponent<AIWeaponController> ().enabled = false;
			return;
		}

		// Without the route it follows the player and stops near him; so it goes on while no route leads it
		if (!UseWaypoints && GameController.Player != null)
			SetOtherPlayer (GameController.Player.gameObject);
		if (GameController.Player != null && otherPlayer == GameController.Player.gameObject)
		{
			SetMoveVec (otherPlayer.transform.position);
			if (agent.enabled)
				agent.destination = Vector3.Distance (transform.position, moveVec) > FollowDistance ? moveVec : transform.position;
		}

		// It faces the closest zombie; otherwise the agent turns it along its way
		ZombieController zombie = GetClosestZombie ();
		agent.updateRotation = zombie == null;
		if (zombie != null)
		{
			Vector3 look = zombie.transform.position - transform.position;
			look.y = 0f;
			if (look != Vector3.zero)
				transform.rotation = Quaternion.RotateTowards (transform.rotation, Quaternion.LookRotation (look), 360f * Time.deltaTime);
		}
	}

	public void SetUseWaypoints (bool use)
	{
		UseWaypoints = use;
	}

	public void SetMoveVec (Vector3 vec)
	{
		moveVec = vec;
	}

	public void SetOtherPlayer (GameObject player)
	{
		otherPlayer = player;
	}

	// The nearest active zombie within SeeDistance, or null
	public ZombieController GetClosestZombie ()
	{
		ZombieController closest = null;
		foreach (ZombieController z in GameController.ZombieArray)
		{
			if (z.gameObject.activeSelf && Vector3.Distance (transform.position, z.transform.position) <= SeeDistance
				&& (closest == null || Vector3.Distance (transform.position, z.transform.position) < Vector3.Distance (transform.position, closest.transform.position)))
				closest = z;
		}
		return closest;
	}

	public float GetClosestZombieDistance ()
	{
		ZombieController z = GetClosestZombie ();
		return z == null ? Mathf.Infinity : Vector3.Distance (transform.position, z.transform.position);
	}

	// Faces the closest zombie within 10 degrees
	public bool IsLookedAtZombie ()
	{
		ZombieController z = GetClosestZombie ();
		if (z == null)
			return false;
		Vector3 look = z.transform.position - transform.position;
		look.y = 0f;
		return Vector3.Angle (transform.forward, look) < 10f;
	}

	public Renderer GetFirstAid ()
	{
		return FirstAid;
	}

	protected override void TakeItem (int type)
	{
		if (type == (int)Item.ItemClassType.AmmoBox)
			GetComponent<AIWeaponController> ().FillWeapons ();
		else
			GetComponent<AIWeaponController> ().EnableWeapon (type);
	}

	protected override bool IsReloading ()
	{
		return GetComponent<AIWeaponController> ().IsWeaponReloading ();
	}

	protected override Image GetHealBar ()
	{
		return GetComponent<AIWeaponController> ().GetReloadBar ().transform.FindChild ("ReloadBar").GetComponent<Image> ();
	}
}
