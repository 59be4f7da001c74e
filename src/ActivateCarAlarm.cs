/*
 * Runs a timed alarm sequence that starts when the ZombieController on this object raises
 * OnDestroy. One second later the car alarm sounds, and two seconds after that a forced infection
 * wave starts. When the wave ends, the boss is alarmed after 0.5 s and the spawner component is
 * destroyed after 5 s.
 */
using UnityEngine;

public class ActivateCarAlarm : MonoBehaviour {

    public ZombieSpawner[] spawners;
    public CarSignalization car;
    public ZombieSpawnController spawner;
    public ActivateBoss ActivateBossObject;

	// Use this for initialization
	void Start () {
        GetComponent<ZombieController>().OnDestroy += (() =>
        {
            Invoke("EnableAlarm", 1f);
            var bots = FindObjectsOfType<AIController>();
            // Every AIController in the scene stops following waypoints as soon as this zombie
            // dies.
            foreach (var bot in bots)
                bot.SetUseWaypoints(false);
        });
    }

    void EnableAlarm()
    {
        car.Alarm();
        Invoke("EnableSpawner", 2f);
    }
    void EnableSpawner()
    {
        spawner.enabled = true;
        spawner.ForceInfection(spawners, 0, 150f, 50f, true);
        spawner.OnInfectionEnd += (() =>
        {
            Invoke("BossAlarm", 0.5f);
            Invoke("DestroySpawner", 5f);
        });
    }

    void DestroySpawner()
    {
        Destroy(spawner);
    }

    void BossAlarm()
    {
        ActivateBossObject.Alarm();
    }
}
