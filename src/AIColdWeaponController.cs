/*
 * Lets a held melee weapon damage zombies it touches. SetCanAttack arms or disarms it after a 0.2
 * s delay. A hit counts only while the parent AIWeaponController reports an attack, and it damages
 * every zombie near the contact.
 */
using UnityEngine;

public class AIColdWeaponController : MonoBehaviour
{
    public AudioClip Hit;

    AIWeaponController wp_ctrl;

    bool canAttack;
    bool _canAttack;

    void Start()
    {
        wp_ctrl = GetComponentInParent<AIWeaponController>();
        GetComponent<Rigidbody>().isKinematic = false;
    }

    void Update()
    {

    }

    public void SetCanAttack(bool can)
    {
        _canAttack = can;
        // Each call schedules its own CanAttack, and each copies whatever _canAttack holds at that
        // moment, so the latest value wins.
        Invoke("CanAttack", 0.2f);
    }

    void CanAttack()
    {
        canAttack = _canAttack;
    }

    void OnCollisionEnter(Collision c)
    {
        if (c.gameObject.GetComponent<ZombieController>() != null && canAttack && wp_ctrl.IsWeaponAttacking())
        {
            // The radius of 3 is centred on the first contact point, so the struck zombie and its
            // neighbours all take damage.
            Collider[] enemies = Physics.OverlapSphere(c.contacts[0].point, 3);
            Instantiate(c.gameObject.GetComponent<ZombieController>().Blood, c.contacts[0].point, Quaternion.identity);
            transform.FindChild("Sound").GetComponent<AudioSource>().clip = Hit;
            transform.FindChild("Sound").GetComponent<AudioSource>().Play();
            foreach (Collider nearbyZombie in enemies)
            {
                if (nearbyZombie.gameObject.GetComponent<ZombieController>() != null)
                    nearbyZombie.gameObject.GetComponent<ZombieController>().ApplyDamage(wp_ctrl.Weapons[wp_ctrl.GetCurrentWeapon()].Damage, wp_ctrl.gameObject.transform.forward, "CPU");
            }
            // This disarms the weapon, so a swing lands at most one hit until SetCanAttack re-arms
            // it.
            canAttack = false;
        }
    }
}
