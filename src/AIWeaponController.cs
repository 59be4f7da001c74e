/*
 * Runs the bot's weapons: it keeps a set of configured weapons and the indexes of the enabled
 * ones, picks the enabled weapon with the highest priority that still has rounds, and fires it at
 * the nearest zombie once the AIController reports it is looking at one. Update decides when to
 * fire and drives the reload bar and the first-aid toggle. FixedUpdate counts down the fire
 * latency, the reload time, the idle-reload wait and random pauses by a fixed 0.1 per physics
 * step, then completes reloads by moving rounds from Clips into ClipSize. CurrentWeapon is the
 * state all methods share, and only that weapon's timers advance.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;
using UnityEngine.UI;

public class AIWeaponController : MonoBehaviour 
{
	/// <summary>
	/// Settings and runtime counters for one weapon. ClipSize is the rounds loaded and Clips is the
	/// reserve: a reload moves up to MaxClipSize - ClipSize rounds from Clips into ClipSize.
	/// </summary>
	[System.Serializable]
	public class Weapon
	{
		public string Name = string.Empty;

		/// <summary>
		/// Set by EnableWeapon and cleared by DisableWeapon. SwitchWeapon and SelectBestWeapon only
		/// choose enabled weapons.
		/// </summary>
		public bool Enabled = false;

		// Информация об оружии
		public WeaponType WeaponType;
		
		// Тип оружия для анимации
		public WeaponType AnimationType;
		
		// Модель оружия
		public GameObject Model;
		
		// Патроны, магазины
		public int ClipSize = 12;
		/// <summary>
		/// A reload tops ClipSize up to this value and is not started once ClipSize has reached it.
		/// </summary>
		public int MaxClipSize = 12;
		
		/// <summary>
		/// When set, completing a reload adds rounds to ClipSize without taking any from Clips.
		/// </summary>
		public bool Infinity = false;
		/// <summary>
		/// Reserve rounds. EnableWeapon resets it to MaxClips.
		/// </summary>
		public int Clips = 24;
		public int MaxClips = 24;
		
		// Дистанция эфективной стрельбы
		public float Range = 2.0f;
		
		/// <summary>
		/// Fire spawns this many bullet objects per shot but takes only one round from ClipSize.
		/// </summary>
		public int BulletsPerShot = 1;
		
		/// <summary>
		/// SelectBestWeapon prefers a strictly higher value, so on a tie the lower index wins.
		/// </summary>
		public int Priority = 0;
		
		// Через сколько можно стрелять в очередной раз
		public float FireLatency = 3.0f;
		
		// Полезная информация для расчета интервалов
		internal float _time = 0.0f;
		
		// Объект пули, вылетающый из ствала
		public GameObject BulletObject;

        public float AngleOffset;
		
		// Звуки
		public AudioClip SoundFire;
		/// <summary>
		/// StartReload plays this on the model's AudioSource.
		/// </summary>
		public AudioClip SoundReloading;
		
		// Расчет времени перезарядки
		public float ReloadTime = 7.0f;
		
		/// <summary>
		/// Counts down from ReloadTime by 0.1 per fixed step; for example, 7.0 lasts about 70
		/// steps.
		/// </summary>
		internal float _reloadTime = 0.0f;
		
		/// <summary>
		/// True from StartReload until the fixed step that moves the rounds in. While it is set,
		/// Fire does nothing.
		/// </summary>
		internal bool _reload = false;
		
		/// <summary>
		/// Copied onto each spawned Bullet.
		/// </summary>
		public float Damage = 20.0f;
	}
	
	// Оружие, которое есть изначально
	public Weapon[] Weapons;
	
	// Вспышка при стрельбе
	public GameObject MuzzleFlash;
	
	// Звук смены оружия
	public AudioClip WeaponChange;
	
	// Текущее оружие
	private int CurrentWeapon=0;
	/// <summary>
	/// Indexes of the enabled weapons. SwitchWeapon moves the current one to the front, and
	/// EnableWeapon removes an entry that shares the new weapon's slot.
	/// </summary>
	private List<int> SelectedWeapons = new List<int>();
	
	// Заряжанеме
	private Image ReloadBar=null;
	
	// Аниматор
	private Animator animator;

	// 1. Пропадаем и мы появляемся для зомби.
	private float randomLatency = 0.0f;
	
	// 2. Реже перезаряжаемся и
	// 3. Начинаем стрелять сразу, как только появились
	public float WaitZombiesBeforeReloadTime = 5.0f;
	
	/// <summary>
	/// Counted down only while no zombie is near. Update resets it to WaitZombiesBeforeReloadTime
	/// on every frame a zombie is near; the default 5.0 is about 50 quiet fixed steps.
	/// </summary>
	private float _initiativeReload = 5.0f;
	
    /// <summary>
    /// OnGUI projects this bone to place the warning icon.
    /// </summary>
    private Transform head;
	
	void Start()
	{
		animator = GetComponent<Animator>();
		
		// The bar is optional. If it is not found, ReloadBar stays null and Update skips all
		// reload-bar and first-aid handling.
		if (GameObject.Find("ReloadBar2_empty")!=null)
		ReloadBar = GameObject.Find("ReloadBar2_empty").GetComponent<Image>();

        _initiativeReload = WaitZombiesBeforeReloadTime;

        // Weapons must hold at least two entries, because index 1 is the starting weapon.
        EnableWeapon(1);

        // Searched by name under this transform at any depth.
        head = GetComponent<AIController>().GetChild(transform,"mixamorig:Head");
    }

    /// <summary>
    /// Valid only when Start found the bar, since ReloadBar is otherwise null.
    /// </summary>
    public GameObject GetReloadBar()
    {
        return ReloadBar.gameObject;
    }
	
	// Enable weapon
	public void EnableWeapon(int index)
	{
        // Удалим имеющийся тип оружия
        for (int i = 0; i < SelectedWeapons.Count; i++)
        {
            // Shotgun and Rifle share one slot: both are mapped to Rifle before the comparison, so
            // enabling a shotgun drops an enabled rifle and the reverse.
            WeaponType currentType = Weapons[SelectedWeapons[i]].WeaponType;
            WeaponType enableType = Weapons[index].WeaponType;

            if (currentType == AIWeaponController.WeaponType.Shotgun)
            {
                currentType = AIWeaponController.WeaponType.Rifle;
            }
            if (enableType == AIWeaponController.WeaponType.Shotgun)
            {
                enableType = AIWeaponController.WeaponType.Rifle;
            }

            if (currentType == enableType)
            {
                // At most one weapon is displaced. Re-enabling an index that is already selected
                // matches itself, so that index is removed and then added again, which avoids
                // duplicates.
                DisableWeapon(SelectedWeapons[i]);
                break;
            }
        }

        SelectedWeapons.Add(index);
		Weapons[index].Enabled = true;
		// Enabling always refills the reserve but leaves the loaded rounds untouched.
		Weapons[index].Clips = Weapons[index].MaxClips;
		
		// change weapon
		SelectBestWeapon();
	}
	
	// Disable weapon
	public void DisableWeapon(int index)
	{
        // Only the first match is removed. CurrentWeapon is not changed, so the caller must select
        // another weapon.
        for (int i = 0; i < SelectedWeapons.Count; i++)
        {
            if (SelectedWeapons[i]==index)
            {
                SelectedWeapons.RemoveAt(i);
                Weapons[index].Enabled = false;
                break;
            }
        }
	}
	
	// Выберем лучшее оружие
	private void SelectBestWeapon()
	{
		// best starts at 0 and moves to i when the current best is disabled or i has a strictly
		// higher Priority, and i is enabled with loaded or reserve rounds. For example, with
		// weapon 0 disabled, weapon 1 enabled at priority 0 and weapon 2 enabled at priority 1,
		// the result is 1 and then 2. If nothing qualifies, best stays 0, and SwitchWeapon ignores
		// it when 0 is disabled.
		int best=0;
		
		for (int i = 0; i < Weapons.Length; i++) {
			
			if (!Weapons[best].Enabled || Weapons[i].Priority>Weapons[best].Priority)
			{
				if (Weapons[i].ClipSize>0 || Weapons[i].Clips>0)
				{
					if (Weapons[i].Enabled)
					{
						best=i;
					}
				}
			}
		}
		
		if (best!=CurrentWeapon)
		{
			// The change sound plays only if the source is silent, the game is not paused and the
			// loading screen is gone.
			if (!GetComponent<AudioSource>().isPlaying && Time.timeScale>0 && GameController.IsLevelLoaded())
            {
                GetComponent<AudioSource>().clip = WeaponChange;
                GetComponent<AudioSource>().Play();
            }
		}
		
		// Called even when best equals CurrentWeapon, which reapplies the animator values and
		// model visibility.
		SwitchWeapon(best);
	}
	
	// Update player
	void Update () 
	{
		if (GetComponent<AIController>().GetClosestZombie()!=null)
		{
			// Если посмотрели на зомби
			if (GetComponent<AIController>().IsLookedAtZombie())
			{
				// Если не должен пропасть, то стреляем
				if (randomLatency<=0.0f)
				{
					// Если это оружие ближнего боя, то разрешим атаковать, когда мы в радиусе атаки
					if (Weapons[CurrentWeapon].WeaponType==WeaponType.Cold)
					{
                        // A melee weapon strikes only within the agent's stopping distance plus 2
                        // units of the nearest zombie, and never while healing.
                        if (!GetComponent<AIController>().IsHealing())
						if (GetComponent<AIController>().GetClosestZombieDistance()<=GetComponent<NavMeshAgent>().stoppingDistance+2.0f)
						{
							Fire();
						}
					}
					else if (Weapons[CurrentWeapon].ClipSize>0 || Weapons[CurrentWeapon].Clips>0)
					{
                        if (!GetComponent<AIController>().IsHealing())
						Fire();
					}
					else
					{
						// A weapon with no loaded and no reserve rounds triggers a reselection
						// instead of a shot.
						SelectBestWeapon();
					}
				}
			}
			
			// Any nearby zombie restarts the idle-reload wait.
			_initiativeReload = WaitZombiesBeforeReloadTime;
		}
		
		
		
		if (ReloadBar!=null)
		{
			// Если сейчас происходит перезарядка
			if (Weapons[CurrentWeapon]._reload)
			{
				// First aid is switched off for the duration of a reload.
				if (GetComponent<AIController>().GetFirstAid().enabled)
				GetComponent<AIController>().GetFirstAid().enabled=false;
				
				// Включим полоску перезарядки
				if (!ReloadBar.gameObject.activeSelf)
				{
					ReloadBar.gameObject.SetActive(true);
				}
				
                // The fill is 1 - _reloadTime / ReloadTime. With ReloadTime 7 and _reloadTime 3.5
                // this gives 0.5, so the bar grows from 0 to 1 as the reload runs.
                ReloadBar.gameObject.transform.FindChild("ReloadBar").GetComponent<Image>().fillAmount = 1.0f-(1.0f/Weapons[CurrentWeapon].ReloadTime*Weapons[CurrentWeapon]._reloadTime);
			}
			else if (!GetComponent<AIController>().IsHealing())
			{
				// Если перезарядки нет, то выключим
				if (ReloadBar.gameObject.activeSelf)
				{
					ReloadBar.gameObject.SetActive(false);
				}
				
				// Включим аптечку
				if (!GetComponent<AIController>().GetFirstAid().enabled && GetComponent<AIController>().GetHasFirstAid())
				{
					// First aid returns only when there is no reload, no healing and a kit in
					// hand.
					GetComponent<AIController>().GetFirstAid().enabled=true;
				}
			}
		}
	}
	
	/// <summary>
	/// The timers step by a fixed 0.1 each physics step, not by fixedDeltaTime, so every duration
	/// is in tenths of a step count.
	/// </summary>
	void FixedUpdate()
	{
		if (GetComponent<AIController>().GetClosestZombie()==null)
		{
			// Если нет в данный момент зомби поблизости, то начнем редко перезаряжаться
			if (!Weapons[CurrentWeapon]._reload && Weapons[CurrentWeapon].ClipSize<Weapons[CurrentWeapon].MaxClipSize && Weapons[CurrentWeapon].Clips>0)
			{
				// An idle top-up reload starts only after the wait has run out with no zombie
				// near, a part-empty magazine and rounds in reserve.
				if (_initiativeReload>0.0f)
				{
					_initiativeReload-=0.1f;
				}
				else
				{
					StartReload();
				}
			}
		}
		
		
		
		if (randomLatency>0.0f)
		{
			// A pause of 1.0 blocks firing for about 10 steps.
			randomLatency-=0.1f;
		}
		
		if (Weapons[CurrentWeapon]._time>0.0f)
		{
			// Если ожидание идет
			Weapons[CurrentWeapon]._time-=0.1f;
		}
		else
		{


			// Counting down by 0.1 can leave _time slightly below zero. Fire and IsWeaponAttacking
			// test for exactly 0, so it is clamped here.
			Weapons[CurrentWeapon]._time=0.0f;


			// Если патронов нет
			if (Weapons[CurrentWeapon].ClipSize==0 && Weapons[CurrentWeapon].Clips>0)
			{
				// An empty magazine with reserve rounds reloads automatically once the latency has
				// passed.
				StartReload();
			}
			
			// С вероятностью 1/7 пропадаем
			if (Weapons[CurrentWeapon].WeaponType==WeaponType.Rifle)
            if (Random.Range(0,7)==1)
            {
                // For a Rifle, on each step with no latency pending, Random.Range(0,7)==1 gives a
                // 1 in 7 chance. The pause is then Random.Range(0,2), which is 0 or 1.
                randomLatency = Random.Range(0,2);
            }
		}
		
		
		
		
		// Если сейчас происходит перезарядка
		if (Weapons[CurrentWeapon]._reload)
		{
			// Only the current weapon's reload advances. A weapon switched away mid-reload keeps
			// _reload set until it is current again.
			if (Weapons[CurrentWeapon]._reloadTime>0.0f)
			{
				Weapons[CurrentWeapon]._reloadTime-=0.1f;
			}
			else
			{
				// Нужно определиться, хватит ли в резерве патронов
				int need = Weapons[CurrentWeapon].MaxClipSize - Weapons[CurrentWeapon].ClipSize;
				
				// For example, with MaxClipSize 12 and ClipSize 4, need is 8. A reserve of 20
				// leaves ClipSize 12 and Clips 12. A reserve of 5 falls to the else branch, giving
				// ClipSize 9 and Clips 0.
				if (Weapons[CurrentWeapon].Clips>=need)
				{
					Weapons[CurrentWeapon]._reload = false;
					
					Weapons[CurrentWeapon].ClipSize+=need;
					
					// Если нет бесконечных магазинов
					if (!Weapons[CurrentWeapon].Infinity)
					{
						Weapons[CurrentWeapon].Clips-=need;
					}
				}
				else
				{
					Weapons[CurrentWeapon]._reload = false;
					
					// A partial reload loads whatever remains in the reserve.
					Weapons[CurrentWeapon].ClipSize+=Weapons[CurrentWeapon].Clips;
					
					// Если нет бесконечных магазинов

					if (!Weapons[CurrentWeapon].Infinity)
					{
						Weapons[CurrentWeapon].Clips=0;
					}
				}
			}
		}
	}
	
	// Стрелять
	private void Fire()
	{
        // Shots need no reload in progress, no pending latency and ClipSize above 0. A melee
        // weapon also needs ClipSize above 0, although striking never uses it up.
        if (GetComponent<AIController>().IsHealing())
            return;

		// если нет перезарядки и возможно стрелять
        if (!Weapons[CurrentWeapon]._reload)
        if (Weapons[CurrentWeapon]._time==0.0f)
		{
			// Если есть патроны, то стреляем
			if (Weapons[CurrentWeapon].ClipSize>0)
			{
				GameObject bullet=null;
				
				if (Weapons[CurrentWeapon].WeaponType!=WeaponType.Cold)
				{
					// Each bullet leaves from the Muzzle child, is yawed by a random angle within
					// ±Range degrees, and has its pitch and roll zeroed.
					for (int i = 0; i < Weapons[CurrentWeapon].BulletsPerShot; i++) {
						// Создадим заряд
						bullet = Instantiate(Weapons[CurrentWeapon].BulletObject,
						                     Weapons[CurrentWeapon].Model.transform.FindChild("Muzzle").position,
						                     Weapons[CurrentWeapon].Model.transform.FindChild("Muzzle").rotation);
						
						// Разбрасывание
						bullet.transform.Rotate(new Vector3(0,Random.Range(-Weapons[CurrentWeapon].Range,
						                                                   Weapons[CurrentWeapon].Range),0));
						
						// Обнулим наклон по x, z
						bullet.transform.eulerAngles = new Vector3(0,bullet.transform.eulerAngles.y,0);

						if (bullet.GetComponent<Bullet>().Type == Bullet.BulletType.Mine)
						{
							// Mine bullets are also thrown forward and upward by a force.
							bullet.GetComponent<Rigidbody>().AddForce(bullet.transform.forward * 15000 + bullet.transform.up * 1500);
						}
						
						bullet.GetComponent<Bullet>().Damage = Weapons[CurrentWeapon].Damage;
						// The shooter tag given to the bullet.
						bullet.GetComponent<Bullet>().Player = "CPU";
					}
					
					// The muzzle flash gets the same spread and is parented to the model so that
					// it moves with the weapon.
					bullet = Instantiate(MuzzleFlash,
					                     Weapons[CurrentWeapon].Model.transform.FindChild("Muzzle").position,
					                     Weapons[CurrentWeapon].Model.transform.FindChild("Muzzle").rotation);
					
					// Разбрасывание
					bullet.transform.Rotate(new Vector3(0,Random.Range(-Weapons[CurrentWeapon].Range,
					                                                   Weapons[CurrentWeapon].Range),0));
					
					bullet.transform.parent = Weapons[CurrentWeapon].Model.transform;
					
					// One round per shot, whatever BulletsPerShot is.
					Weapons[CurrentWeapon].ClipSize--;
				}
				else
				{
					// Если оружие ближнего боя, то по флагу стрелять
					Weapons[CurrentWeapon].Model.GetComponent<AIColdWeaponController>().SetCanAttack(true);
				}
				
				// Переиначим время до возможной стрельбы
				Weapons[CurrentWeapon].Model.GetComponent<AudioSource>().clip = Weapons[CurrentWeapon].SoundFire;
				Weapons[CurrentWeapon].Model.GetComponent<AudioSource>().Play();
				
				// Blocks the next shot for FireLatency/0.1 fixed steps, so 3.0 means about 30
				// steps.
				Weapons[CurrentWeapon]._time = Weapons[CurrentWeapon].FireLatency;

				// Random.Range(0,2) picks firing animation 0 or 1.
				animator.SetInteger("FireAnim",Random.Range(0,2));
				animator.SetTrigger("Fire");
			}
			else
			{
				// With an empty magazine this starts a reload, which StartReload skips when the
				// reserve is also empty.
				StartReload();
			}
		}
	}
	
	// Start Reload
	public void StartReload()
	{
        // Does nothing while healing, while already reloading, when the magazine is full or when
        // the reserve is empty.
        if (GetComponent<AIController>().IsHealing())
            return;

		if (!Weapons[CurrentWeapon]._reload)
		{
			if (Weapons[CurrentWeapon].ClipSize<Weapons[CurrentWeapon].MaxClipSize)
			{
				// Если есть патроны, то начнем перезаядку
				if (Weapons[CurrentWeapon].Clips>0)
				{
					Weapons[CurrentWeapon]._reload = true;
					
					Weapons[CurrentWeapon]._reloadTime = Weapons[CurrentWeapon].ReloadTime;
					
					Weapons[CurrentWeapon].Model.GetComponent<AudioSource>().clip = Weapons[CurrentWeapon].SoundReloading;
					Weapons[CurrentWeapon].Model.GetComponent<AudioSource>().Play();
				}
			}
		}
	}
	
	// Заполним все оружие патронами
	public void FillWeapons()
	{
		// Only enabled weapons have their reserve refilled; the loaded rounds are unchanged.
		for (int i = 0; i < Weapons.Length; i++) {
			if (Weapons[i].Enabled)
			{
				Weapons[i].Clips = Weapons[i].MaxClips;
			}
		}
	}
	
	// Атакует ли интересующим нас способом оружие
	public bool IsWeaponAttacking()
	{
		// True while the latency after a shot is still counting down.
		if (Weapons[CurrentWeapon]._time==0.0f)
			return false;
		
		return true;
	}
	
	// Получить ID текущего оружия
	public int GetCurrentWeapon()
	{
		return CurrentWeapon;
	}
	
	// Получить текущий тип оружия
	public Weapon GetCurrentWeaponObject()
	{
		return Weapons[CurrentWeapon];
	}

    public bool IsWeaponReloading()
    {
        return Weapons[CurrentWeapon]._reload;
    }
	
	// Сменить оружие
	public void SwitchWeapon(int w)
	{
		// Indexes past the end and disabled weapons are ignored, which leaves the current weapon
		// as it is.
		if (w<=Weapons.Length-1)
		{
			if (Weapons[w].Enabled)
			{
				CurrentWeapon = w;
				
				// The animator's Weapon value comes from AnimationType: 0 for a pistol, 1 for a
				// rifle or shotgun and 2 for melee.
				switch(Weapons[w].AnimationType)
				{
				case AIWeaponController.WeaponType.Cold: animator.SetInteger("Weapon",2); break;
				case AIWeaponController.WeaponType.Pistol: animator.SetInteger("Weapon",0); break;
				case AIWeaponController.WeaponType.Rifle: animator.SetInteger("Weapon",1); break;
				case AIWeaponController.WeaponType.Shotgun: animator.SetInteger("Weapon",1); break;
				}
				animator.SetInteger("WeaponIndex",CurrentWeapon);

                for (int i = 0; i < SelectedWeapons.Count; i++)
                {
                    if (SelectedWeapons[i] == CurrentWeapon)
                    {
                        SelectedWeapons.RemoveAt(i);
                        SelectedWeapons.Insert(0, CurrentWeapon);
                        break;
                    }
                }

				// Every weapon needs a Model. All models are hidden, then only the chosen one is
				// shown.
				foreach (var item in Weapons)
				{
					item.Model.SetActive(false);
				}
				Weapons[w].Model.SetActive(true);
			}
		}
	}
	
	// Type
	public enum WeaponType {Pistol=0, Rifle=1, Shotgun=2, Cold=3}

	/// <summary>
	/// Draws a warning icon over the bot's head while it reloads or heals, and only when a player
	/// exists and the game is not paused.
	/// </summary>
	public void OnGUI()
	{
		if (IsWeaponReloading() || GetComponent<AIController>().IsHealing())
		if (Time.timeScale>0)
        if (GameController.Player!=null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(head.position);
                // GUI y runs downward, so it is flipped from screen space. The 64×64 icon sits 100
                // pixels above the head.
                GUI.DrawTexture(new Rect(pos.x - 32, Screen.height - pos.y - 100, 64, 64), GetComponent<AIController>().GUIInfo.PlayerWarning);
        }
	}
}
