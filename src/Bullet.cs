/*
 * Moves a normal projectile forward each physics tick and damages the zombie it hits first. A mine
 * projectile instead deals area damage when it first collides. Every projectile is removed after
 * five seconds if nothing removes it sooner.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
	public enum BulletType
	{
		Normal,
		Mine
	}

	public BulletType Type;

	public GameObject DestroyEffect;

	[HideInInspector]
	public float Damage = 20;
	float speed = 3;
	[HideInInspector]
	public string Player;

	public LayerMask Mask;

	Vector3 start;
	// Use this for initialization
	void Start ()
	{
		Destroy (gameObject, 5);
		// Speed is distance per physics tick, so a bullet travels 2.8 to 3.4 units each tick.
		speed = Random.Range (2.8f, 3.4f);
		// The start point stays fixed two units behind the spawn point. Each tick's raycast covers
		// the whole path from there to the current position, so a collider passed between ticks is
		// still found.
		start = transform.position - transform.forward * 2;
	}

	void FixedUpdate ()
	{
		if (Type == BulletType.Normal) {
			RaycastHit hit;
			if (Physics.Raycast (start, transform.forward, out hit, Vector3.Distance (start, transform.position), Mask)) {
				Collider col = hit.collider;
				if (Type == BulletType.Normal && col.gameObject.GetComponent<ZombieController> () != null) {
					Instantiate (col.gameObject.GetComponent<ZombieController> ().Blood, transform.position, Quaternion.Inverse (transform.rotation));
					col.gameObject.GetComponent<ZombieController> ().ApplyDamage (Damage, transform.forward, Player);
				}
				Destroy (gameObject);
			}
			transform.position += transform.forward * speed;
		}
	}

	void OnCollisionEnter (Collision c)
	{
		if (Type == BulletType.Mine) {
			if (DestroyEffect != null) {
				Instantiate (DestroyEffect, transform.position, Quaternion.identity);
			}
			Collider[] col = Physics.OverlapSphere (transform.position, 20);
			foreach (Collider obj in col) {
				if (obj.gameObject.GetComponent<ZombieController> () != null) {
					float dist = Vector3.Distance (transform.position, obj.transform.position);
					// Damage falls linearly with distance and reaches zero at radius 20. With
					// Damage 20, a zombie 5 units away takes 20 - 1 * 5 = 15. The push is the
					// offset from the mine scaled down by 9.
					obj.gameObject.GetComponent<ZombieController> ().ApplyDamage (Damage - Damage / 20 * dist, (obj.gameObject.transform.position - transform.position) / 9, Player);
				}
			}
			Destroy (gameObject);
		}
	}
}
