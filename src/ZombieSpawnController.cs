/*
 * Spawns zombie groups near the player on a countdown ticked each physics step. A group may
 * instead be a boss, or may escalate to a big infection whose music fades in and whose zombies are
 * tracked until all are destroyed, then OnInfectionEnd is raised. ForceInfection skips the boss
 * roll and the countdown, and passes health and long life to SpawnZombie through fields set only
 * during that call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieSpawnController : MonoBehaviour {

	public float SpawnInterval = 50;
	public int SpawnCountMax = 5;
	public int SpawnCountMin = 2;

	public float MinimumDistance = 15;

	public GameObject[] Zombies;
	public GameObject[] Bosses;

	private float _timer;
	private float _musicVolume;
	private bool big_infection;
	private bool force_infection;
	private float zHealth;
	private bool longLive;
	private GameObject player;
	private ZombieSpawner[] _points;

	/// <summary>
	/// Holds only zombies from a big infection; when this list is empty, FixedUpdate can end the
	/// infection.
	/// </summary>
	private List<GameObject> _spawnedZombies;

	public delegate void OnInfectionEndEvent();
	public event OnInfectionEndEvent OnInfectionEnd;


	// Use this for initialization
	void Start () {
		player = FindObjectOfType<PlayerController> ().gameObject;
		_points = FindObjectsOfType<ZombieSpawner> ();
		// Float division: with 50 and a difficulty cast to 1, the interval becomes 25.
		SpawnInterval = SpawnInterval / ((int)GameController.DifficultyLevel + 1);
		_timer = Random.Range (SpawnInterval, SpawnInterval * 2);

		_spawnedZombies = new List<GameObject> ();
	}

	public void ForceInfection (ZombieSpawner[] spawners, int count, float dist = 70f, float ZombieHealth = 0f, bool LongLive = false) {
		force_infection = true;
		zHealth = ZombieHealth;
		longLive = LongLive;
		ForceBigInfection (dist, spawners, count);
		// Resetting here is fine because StartCoroutine runs each SpawnZombie body up to its first
		// yield at once, so the values are already copied.
		force_infection = false;
		zHealth = 0f;
		longLive = false;
		_timer = Random.Range (SpawnInterval, SpawnInterval * 2);
	}
	
	void FixedUpdate () {
		if (player != null && Zombies.Length > 0) {
			if (big_infection) {
				// Music rises 0.005 per fixed step, reaching 0.5 after 100 steps; only then can an
				// empty list end the infection.
				if (_musicVolume < 0.5f) {
					_musicVolume += 0.005f;
					transform.FindChild ("Music").GetComponent<AudioSource> ().volume = _musicVolume;
					if (!transform.FindChild ("Music").GetComponent<AudioSource> ().isPlaying) {
						transform.FindChild ("Music").GetComponent<AudioSource> ().Play ();
					}

				} else if (_spawnedZombies.Count == 0) {
					big_infection = false;
					if (OnInfectionEnd != null)
						OnInfectionEnd ();
				}
			} else {
				if (_musicVolume > 0) {
					_musicVolume -= 0.005f;
					transform.FindChild ("Music").GetComponent<AudioSource> ().volume = _musicVolume;
					
				} else if (transform.FindChild ("Music").GetComponent<AudioSource> ().isPlaying) {
					transform.FindChild ("Music").GetComponent<AudioSource> ().Stop ();
				}
			}

			if (_timer > 0) {
				// Counts down by 0.1 per fixed step rather than by elapsed time, so 25 lasts 250
				// steps.
				_timer -= 0.1f;
			} else {
				// Only the first spawner within range, within 3 units of height and out of view
				// spawns; the timer resets even if none qualifies.
				for (int i = 0; i < _points.Length; i++) {
					if (Vector3.Distance (player.transform.position, _points[i].transform.position) <= MinimumDistance) {
						if (Vector3.Distance (new Vector3(0, player.transform.position.y, 0), new Vector3(0, _points[i].transform.position.y, 0)) < 3) {
							if (!GameController.IsVisible (_points[i].transform.position)) {
								Infection (MinimumDistance, i);
								break;
							}
						}

					}
				}
				
				_timer = Random.Range (SpawnInterval, SpawnInterval * 2);
			}
		}
	}

	void Infection (float dist, int i) {
		bool spawn_boss = false;
		bool has_boss = false;
		if (!force_infection) {
			foreach (ZombieController z in GameController.ZombieArray) {
				if (z.Boss) {
					has_boss = true;
					break;
				}
			}


			if (!has_boss) {
				if (Bosses.Length > 0) {
					// Random.Range on ints excludes the upper bound: difficulty 0 gives 0 to 4, a
					// one in five boss chance; difficulty 3 gives one in two.
					int rand = Random.Range (0, 2 + (3 - ((int)GameController.DifficultyLevel)));
					if (rand == 1) {
						GameObject boss = Instantiate (Bosses [Random.Range (0, Bosses.Length)], _points [i].transform.position, Quaternion.identity);
						boss.GetComponent<ZombieController> ().Alarm ();
						spawn_boss = true;
					}
				}
			}
		}

		if (!spawn_boss) {
			int spawn_count = Random.Range (SpawnCountMin, SpawnCountMax+1);



			if (!big_infection) {
				// Difficulty 0 gives a one in seven chance of a big infection, which adds 15 to 17
				// zombies.
				int rand = Random.Range (0, 2 + (5 - ((int)GameController.DifficultyLevel)));
				if (rand == 1) {
					big_infection = true;
					spawn_count += Random.Range (15, 15 + (((int)GameController.DifficultyLevel + 1) * 3));
					GetComponent<AudioSource> ().Play ();
				}

			}

			List<Vector3> validPoints = new List<Vector3> ();

			for (int v = 0; v < _points.Length; v++) {
				if (Vector3.Distance (player.transform.position, _points[v].transform.position) <= dist && !GameController.IsVisible (_points[v].transform.position)) {
					validPoints.Add (_points[v].transform.position);
				}
			}
			for (int v = 0; v < spawn_count; v++) {


				// Normal spawns share the chosen spawner; a big infection scatters each zombie
				// over the spawners in range and out of view.
				Vector3 spawnPoint = _points[i].transform.position;
				if (big_infection) {
					spawnPoint = validPoints [Random.Range (0, validPoints.Count)];
				}
				// Each zombie waits 0.2 seconds per index, so the fifth appears after 0.8 seconds.
				StartCoroutine (SpawnZombie (v * 0.2f, v, spawnPoint, big_infection));
			}
		}
	}
	void ForceBigInfection (float dist, ZombieSpawner[] spawners, int count) {
		int spawn_count = count;



		// The random surplus is added only when no big infection is already running; spawn points
		// come from the given spawners with no range or visibility check.
		if (!big_infection) {
			big_infection = true;
			spawn_count += Random.Range (15, 15 + (((int)GameController.DifficultyLevel + 1) * 3));
			GetComponent<AudioSource> ().Play ();
			
		}
		
		List<Vector3> validPoints = new List<Vector3> ();

		for (int v = 0; v < spawners.Length; v++) {
			validPoints.Add (spawners[v].transform.position);
		}
		for (int v = 0; v < spawn_count; v++) {
			Vector3 spawnPoint = validPoints [Random.Range (0, validPoints.Count)];
			StartCoroutine (SpawnZombie (v * 0.2f, v, spawnPoint, big_infection));
		}
	}

	IEnumerator SpawnZombie(float time, int index, Vector3 pos, bool infection = false) {
		// The forced wave's health and long life, as they were when this zombie was ordered
		float zHealth = this.zHealth;
		bool longLive = this.longLive;
		yield return new WaitForSeconds (time);
		GameObject z = Instantiate (Zombies [Random.Range (0, Zombies.Length)], pos, Quaternion.identity);
		z.GetComponent<ZombieController> ().Alarm ();
		z.GetComponent<ZombieController> ().CurveDestination = false;
		if (zHealth > 0) {
			z.GetComponent<ZombieController> ().Health = zHealth;
			z.GetComponent<ZombieController> ().MaxHealth = zHealth;
		}

		if (longLive) {
			Destroy (z.GetComponent<TimedDestructor> ());
		}


		if (infection) {
			_spawnedZombies.Add (z);
			z.GetComponent<ZombieController> ().OnDestroy += delegate() {_spawnedZombies.Remove (z); };
		}
	}
}
