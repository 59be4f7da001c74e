/*
 * Plays a boss's anger intro. On Start, the ZombieController on this object is kept from rambling
 * and from seeing anything, and the Anger trigger fires. When BlockBots is set, every AIController
 * is also frozen together with its NavMeshAgent. Timed Invokes then undo this: bots regain control
 * after BlockTime seconds, and the boss starts seeing and is alarmed 0.1 s earlier. Bots resume
 * waypoint following one second after the boss dies. SetPosition instead spawns an NBot boss at
 * Point with 800 health and hides this object.
 */
using UnityEngine;

public class BossInstantAnimation : MonoBehaviour {

    public Transform Point;
    public GameObject NBot;

    AIController[] bots;
    public bool BlockBots = true;
    public float BlockTime = 2.6f;

    void Start()
    {
        GetComponent<ZombieController>().Ramble = false;
        GetComponent<ZombieController>().SeeDistance = 0;
        GetComponent<Animator>().SetTrigger("Anger");

        bots = FindObjectsOfType<AIController>();

        if (BlockBots)
        {
            foreach (var bot in bots)
            {
                bot.enabled = false;
                bot.SetUseWaypoints(false);
                bot.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
            }

            GetComponent<ZombieController>().OnDestroy += (() =>
            {
                Invoke("ActivateBots", 1f);
            });

            Invoke("EnableBots", BlockTime);
        }

        // With the default BlockTime of 2.6, this runs at 2.5 s, just before EnableBots at 2.6 s,
        // so the boss is active before the bots move again.
        Invoke("EnableController", BlockTime-0.1f);  
    }

    void EnableController()
    {
        GetComponent<ZombieController>().SeeDistance = 2147483560;
        GetComponent<ZombieController>().Alarm();
    }

    void ActivateBots()
    {
        foreach (var bot in bots)
            bot.SetUseWaypoints(true);
    }

    void EnableBots()
    {
        foreach (var bot in bots)
        {
            bot.enabled = true;
            bot.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
        }
    }

    void Update()
    {
    }

   public void SetPosition()
    {
        var boss = Instantiate(NBot, Point.position, Point.transform.rotation);
        boss.GetComponent<ZombieController>().RandomRotationAtStart = false;
        boss.GetComponent<ZombieController>().Alarm();
        boss.GetComponent<ZombieController>().Health = 800;
        boss.GetComponent<ZombieController>().MaxHealth = 800;
        boss.transform.rotation = Point.transform.rotation;

        boss.GetComponent<TimedDestructor>().LifeTime = 200f;

       boss.GetComponent<ZombieController>().OnDestroy += (() =>
        {
            Invoke("ActivateBots", 1f);
        });

            gameObject.SetActive(false);

    }
}
