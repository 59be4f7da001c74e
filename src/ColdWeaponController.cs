/*
 * Deals melee damage when the held weapon collides with a zombie during an attack, hitting every
 * zombie within 3 units of the contact point. SetCanAttack arms or disarms the weapon after a 0.2
 * second delay, and a hit disarms it again.
 */
using UnityEngine;

public class ColdWeaponController : MonoBehaviour
{
	WeaponController wp_ctrl;
	bool canAttack;
	bool _canAttack;
	public AudioClip Hit;
	// Use this for initialization
	void Start ()
	{
		wp_ctrl = FindObjectOfType<WeaponController> ();
		// A non-kinematic body takes part in physics contacts, which OnCollisionEnter relies on.
		GetComponent<Rigidbody> ().isKinematic = false;
	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	public void SetCanAttack (bool can)
	{
		_canAttack = can;
		// The value is applied only after 0.2 seconds through CanAttack, so arming or disarming
		// lags the call.
		Invoke ("CanAttack", .2f);
	}

	void CanAttack ()
	{
		canAttack = _canAttack;
	}

	void OnCollisionEnter (Collision c)
	{
		if (c.gameObject.GetComponent<ZombieController> () != null && canAttack && wp_ctrl.IsWeaponAttacking ()) {
			Collider[] colls = Physics.OverlapSphere (c.contacts [0].point, 3);
			Instantiate (c.gameObject.GetComponent<ZombieController> ().Blood, c.contacts [0].point, Quaternion.identity);
			transform.FindChild ("Sound").GetComponent<AudioSource> ().clip = Hit;
			transform.FindChild ("Sound").GetComponent<AudioSource> ().Play ();
			foreach (Collider col in colls) {
				if (col.gameObject.GetComponent<ZombieController> () != null) {
					col.gameObject.GetComponent<ZombieController> ().ApplyDamage (wp_ctrl.Weapons [wp_ctrl.GetCurrentWeapon ()].Damage, wp_ctrl.gameObject.transform.forward, "Player");
				}
			}
			// Each arming allows one hit, and later collisions do nothing until SetCanAttack runs
			// again.
			canAttack = false;
		}
	}
}
