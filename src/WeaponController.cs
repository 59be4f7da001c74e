/*
 * Controls the player's weapons: which are carried, which is held, firing, reloading, and the ammo
 * and slot displays. Weapons holds every weapon. SelectedWeapons lists the carried indices with
 * the held one first, and EnableWeapon, DisableWeapon and SwitchWeapon keep that order, the
 * animator and the three slot icons in step. Update reads input, refreshes the HUD and calls Fire
 * or StartReload. FixedUpdate counts the fire delay and reload time down by 0.1 per step and moves
 * rounds from reserve into the magazine when a reload ends.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;


public class WeaponController : MonoBehaviour {

	public enum WeaponType
	{
		Pistol = 0,
		Rifle = 1,
		Shotgun = 2,
		Cold = 3
	}

	/// <summary>
	/// ClipSize is the rounds in the magazine and Clips is the reserve, counted in rounds, because
	/// a reload moves single rounds from Clips into ClipSize.
	/// </summary>
	[System.Serializable]
	public class Weapon
	{
		public bool Enabled = false;
		public WeaponType WeaponType;
		public WeaponType AnimationType;

		public string Name = string.Empty;

		public int ClipSize = 12,
		MaxClipSize = 12,
		Clips = 24,
		MaxClips = 24;

		/// <summary>
		/// Half-width in degrees of the random yaw spread given to each bullet and to the muzzle
		/// flash.
		/// </summary>
		public float Range = 2.0f;

		/// <summary>
		/// Counted down by 0.1 per FixedUpdate, so the default 3 lasts 30 steps.
		/// </summary>
		public float FireLatency = 3.0f; 
		public float ReloadTime = 7.0f;
	
		public float Damage = 20.0f;
		public int BulletsPerShot = 1;

		public GameObject Model;

		/// <summary>
		/// When true, reloads leave Clips unchanged and the HUD shows only ClipSize.
		/// </summary>
		public bool Infinity = false;

		public GameObject BulletObject;
		public AudioClip SoundFire;
		public AudioClip SoundReloading;

		public Sprite Icon;

		public float AngleOffset;

		/// <summary>
		/// Firing needs _time to be exactly 0, which FixedUpdate guarantees by snapping it to 0
		/// once it is no longer positive.
		/// </summary>
		internal float _time = 0.0f,
		_reloadTime = 0.0f;
		internal bool _reload = false;
	}

	/// <summary>
	/// Indices into Weapons. Element 0 is the held weapon and element 1 is the one the SwitchWeapon
	/// button selects next.
	/// </summary>
	private List<int> SelectedWeapons = new List<int>();

	public GameObject Crosshair;
	public GameObject MuzzleFlash;

	public Sprite EmptySlot;

	private Image OutIcon;
	private Image OutIcon2;
	private Image OutIcon3;

	private Image ReloadBar;

	public AudioClip WeaponChange;

	public Weapon[] Weapons;
	private int CurrentWeapon = 0;

	private GameObject _Crosshair;

	private Text OutClipsText;

	private bool show_cursor = true;

	private Animator animator;
	private Transform head;

	private void Awake()
	{
		// The crosshair is parented to the main camera.
		_Crosshair = Instantiate(Crosshair,Camera.main.gameObject.transform);

		animator = GetComponent<Animator> ();
		OutClipsText = GameObject.Find ("ClipsCanvasText").GetComponent<Text> ();
		OutIcon = GameObject.Find ("WeaponCanvasIcon").GetComponent<Image> ();
		OutIcon2 = GameObject.Find ("WeaponCanvasIcon_2").GetComponent<Image> ();
		OutIcon3 = GameObject.Find ("WeaponCanvasIcon_3").GetComponent<Image> ();

		ReloadBar = GameObject.Find ("ReloadBar_empty").GetComponent<Image> ();
		ReloadBar.gameObject.SetActive (false);

		// Weapons must therefore hold at least two entries, and all the named UI objects must
		// exist by Awake.
		EnableWeapon (1);

		head = GetComponent<PlayerController> ().GetChild (transform, "mixamorig:Head");

	}

	/// <summary>
	/// Shotguns count as rifles here, so carrying one drops the first carried rifle and the
	/// reverse. Re-enabling a weapon that is already carried removes it first, so no index is
	/// listed twice. The reserve is refilled and the weapon becomes the held one.
	/// </summary>
	public void EnableWeapon(int index)
	{
		for(int i=0; i<SelectedWeapons.Count; i++)
		{
			WeaponType currentType = Weapons [SelectedWeapons [i]].WeaponType;
			WeaponType enableType =  Weapons [index].WeaponType;

			if (currentType == WeaponType.Shotgun)
				currentType = WeaponType.Rifle;
			if (enableType == WeaponType.Shotgun)
				enableType = WeaponType.Rifle;
			if (currentType == enableType)
			{
				DisableWeapon(SelectedWeapons[i]);
				break;
			}
		}
		SelectedWeapons.Add (index);
		Weapons [index].Enabled = true;
		Weapons [index].Clips = Weapons [index].MaxClips;
		SwitchWeapon (index);

	}

	/// <summary>
	/// CurrentWeapon is not changed, so dropping the held weapon leaves it in use until a switch.
	/// </summary>
	public void DisableWeapon(int index)
	{
		for (int i=0; i<SelectedWeapons.Count; i++)
		{
			if (SelectedWeapons [i] == index) {
				SelectedWeapons.RemoveAt (i);
				Weapons [index].Enabled = false;
				break;
			}
		}

	}
		

	/// <summary>
	/// show means show the crosshair, and the system cursor is hidden while the crosshair is
	/// active.
	/// </summary>
	public void SetCursor(bool show)
	{
		if (show) 
		{
			show_cursor = true;
			Cursor.visible = false;
			_Crosshair.SetActive(true);
		}
		else
		{
			show_cursor = false;
			Cursor.visible = true;
			_Crosshair.SetActive(false);
		}
	}

	private void CursorControl()
	{
		if (show_cursor) 
		{
			Cursor.visible = false;
			Vector3 mouse = Input.mousePosition;
			// A z of 1 places the crosshair one unit in front of the camera, under the mouse.
			mouse.z = 1f;

			Vector3 cursor = 
				Camera.main.ScreenToWorldPoint(mouse);

			_Crosshair.transform.position = cursor;

			GetComponent<PlayerController> ().LookAtMouse (_Crosshair,180,false,false);
		}
		else 
			Cursor.visible = true;

	}

	/// <summary>
	/// The change sound plays even when start turns out not to be carried. The method returns true
	/// if start could not be selected.
	/// </summary>
	private bool SearchWeapon(int start)
	{
		bool repeat = true;
		if (start != CurrentWeapon) {
			GetComponent<AudioSource> ().clip = WeaponChange;
			GetComponent<AudioSource> ().Play ();
		}
		if (Weapons [start].Enabled) {
			SwitchWeapon (start);
			repeat = false;
		}
		return repeat;
	}

	/// <summary>
	/// Refills only the reserve of carried weapons; magazines are left as they are.
	/// </summary>
	public void FillWeapons()
	{
		for(int i=0;i<Weapons.Length;i++)
		{
			if (Weapons [i].Enabled)
				Weapons [i].Clips = Weapons [i].MaxClips;
		}
	}

	public Image GetReloadBar()
	{
		// Returns the fill Image that Update drives during reloads.
		return ReloadBar.gameObject.transform.FindChild ("ReloadBar").GetComponent<Image> ();
	}

	private void Update()
	{
		CursorControl ();

		// Cold weapons show the infinity sign instead of ammo counts.
		if (Weapons [CurrentWeapon].WeaponType != WeaponType.Cold) 
		{
			if(Weapons[CurrentWeapon].Infinity == false)
				OutClipsText.text = Weapons [CurrentWeapon].ClipSize.ToString () + "\n" + Weapons [CurrentWeapon].Clips.ToString ();
			else
				OutClipsText.text = Weapons [CurrentWeapon].ClipSize.ToString ();
		}
		else
			OutClipsText.text = "∞";

		if (Input.GetButtonDown ("SwitchWeapon")) 
		{
			if (SelectedWeapons.Count > 1) 
			{
				// Falls back to Weapons index 0, an index into Weapons rather than into
				// SelectedWeapons.
				bool repeat = SearchWeapon(SelectedWeapons[1]);
				if(repeat)
				{
					SearchWeapon(0);
				}
			}

		}

		// Fire is skipped while time is frozen, for example under the loading overlay.
		if (Input.GetButton ("Fire") && Time.timeScale > 0f) {
			Fire ();
		}

		if (Input.GetButtonDown ("Reload")) {
			StartReload ();
		}

		if(Weapons[CurrentWeapon]._reload)
		{
			if (!ReloadBar.gameObject.activeSelf) 
				ReloadBar.gameObject.SetActive (true);
		
			// Fill rises from 0 to 1 as _reloadTime counts down. With ReloadTime 7 and 3.5 left, 1
			// - 3.5/7 = 0.5.
			ReloadBar.gameObject.transform.FindChild ("ReloadBar").GetComponent<Image>().fillAmount = 1.0f - 1.0f/Weapons[CurrentWeapon].ReloadTime * Weapons[CurrentWeapon]._reloadTime;
		}
		else
		{
			if (!GetComponent<PlayerController> ().IsHealing()) 
			{
				if (ReloadBar.gameObject.activeSelf) {
					ReloadBar.gameObject.SetActive (false);
				}
			}
		}
			
	}

	private void FixedUpdate()
	{
		// Only the held weapon's timers advance, so switching away mid-reload pauses that reload.
		if (Weapons [CurrentWeapon]._time > 0.0f)
			Weapons [CurrentWeapon]._time -= 0.1f;
		else 
		{
			Weapons [CurrentWeapon]._time = 0.0f;
			// Reloads automatically once the delay has ended, the magazine is empty and reserve
			// remains.
			if (Weapons [CurrentWeapon].ClipSize == 0 && Weapons [CurrentWeapon].Clips > 0)
				StartReload ();
		}

		if (Weapons [CurrentWeapon]._reload) 
		{
			if (Weapons [CurrentWeapon]._reloadTime > 0)
				Weapons [CurrentWeapon]._reloadTime -= 0.1f;
			else 
			{
				// With MaxClipSize 12 and ClipSize 4, need is 8. With Clips 20 the magazine fills
				// to 12 and Clips drops to 12. With Clips 5 all 5 are taken and the magazine ends
				// at 9.
				int need = Weapons [CurrentWeapon].MaxClipSize - Weapons [CurrentWeapon].ClipSize;

				if (Weapons [CurrentWeapon].Clips >= need) 
				{
					Weapons [CurrentWeapon]._reload = false;
					Weapons [CurrentWeapon].ClipSize += need;
					if(Weapons [CurrentWeapon].Infinity==false)
						Weapons[CurrentWeapon].Clips -= need;
				} 
				else 
				{
					Weapons [CurrentWeapon]._reload = false;
					Weapons [CurrentWeapon].ClipSize += Weapons[CurrentWeapon].Clips;
					if(Weapons [CurrentWeapon].Infinity==false)
						Weapons [CurrentWeapon].Clips = 0;
				}
			}
		}

	}

	private void Fire()
	{
		if (GetComponent<PlayerController> ().IsHealing ())
			return;
		
		// A shot is allowed only when the weapon is not reloading and the delay is exactly 0.
		if (!Weapons [CurrentWeapon]._reload && Weapons [CurrentWeapon]._time == 0.0f) 
		{
			if (Weapons [CurrentWeapon].ClipSize > 0) 
			{
				GameObject Bullet = null;
				if (Weapons [CurrentWeapon].WeaponType != WeaponType.Cold) {
					// Each of the BulletsPerShot bullets gets its own random yaw within ±Range.
					// Pitch and roll are then zeroed so the bullet travels level.
					for (int i = 0; i < Weapons [CurrentWeapon].BulletsPerShot; i++) 
					{
						Bullet = Instantiate (Weapons [CurrentWeapon].BulletObject, Weapons [CurrentWeapon].Model.transform.FindChild ("Muzzle").position, Weapons [CurrentWeapon].Model.transform.FindChild ("Muzzle").rotation);
						Bullet.transform.Rotate (new Vector3 (0, 
						                                      Random.Range (-Weapons [CurrentWeapon].Range, Weapons [CurrentWeapon].Range), 
						                                      0));
						Bullet.transform.eulerAngles = new Vector3 (0, Bullet.transform.eulerAngles.y, 0);
						if (Bullet.GetComponent<Bullet> ().Type == global::Bullet.BulletType.Mine) {
							// Mines are thrown forward and slightly upward instead of relying only
							// on their own movement.
							Bullet.GetComponent<Rigidbody> ().AddForce (Bullet.transform.forward * 15000 + Bullet.transform.up* 1500);
						}

						Bullet.GetComponent<Bullet> ().Damage = Weapons [CurrentWeapon].Damage;
						Bullet.GetComponent<Bullet> ().Player = "Player";
					}

					// One muzzle flash and one round are used per shot, however many bullets
					// spawn. The flash is parented to the model so it follows the weapon.
					Bullet = Instantiate (MuzzleFlash, Weapons [CurrentWeapon].Model.transform.FindChild ("Muzzle").position, Weapons [CurrentWeapon].Model.transform.FindChild ("Muzzle").rotation);
					Bullet.transform.Rotate (new Vector3 (0, 
					                                      Random.Range (-Weapons [CurrentWeapon].Range, Weapons [CurrentWeapon].Range), 
					                                      0));
					Bullet.transform.parent = Weapons [CurrentWeapon].Model.transform;
					Weapons [CurrentWeapon].ClipSize--;
				}
				else
				{
					// Cold weapons use no round but still need ClipSize above 0. The hit itself is
					// left to ColdWeaponController.
					Weapons[CurrentWeapon].Model.GetComponent<ColdWeaponController>().SetCanAttack(true);
				}

				Weapons [CurrentWeapon].Model.GetComponent<AudioSource> ().clip = Weapons [CurrentWeapon].SoundFire;
				Weapons [CurrentWeapon].Model.GetComponent<AudioSource> ().Play();


				Weapons [CurrentWeapon]._time = Weapons [CurrentWeapon].FireLatency;
				// The integer form of Random.Range excludes its maximum, so the result is 0 or 1.
				animator.SetInteger ("FireAnim", Random.Range (0, 2));
				animator.SetTrigger ("Fire");
			} 
			else
				StartReload ();
		}
	}

	public void StartReload()
	{
		
		if (GetComponent<PlayerController> ().IsHealing ())
			return;
		// A reload starts only when none is running, the magazine is not full and reserve is left.
		if (!Weapons [CurrentWeapon]._reload && Weapons [CurrentWeapon].ClipSize < Weapons [CurrentWeapon].MaxClipSize && Weapons [CurrentWeapon].Clips > 0) 
		{
			Weapons [CurrentWeapon]._reload = true;
			Weapons [CurrentWeapon]._reloadTime = Weapons [CurrentWeapon].ReloadTime;
			Weapons [CurrentWeapon].Model.GetComponent<AudioSource> ().clip = Weapons [CurrentWeapon].SoundReloading;
			Weapons [CurrentWeapon].Model.GetComponent<AudioSource> ().Play ();

		}
	}

	public bool IsWeaponAttacking()
	{
		// True for the whole fire delay after any shot or swing.
		return Weapons [CurrentWeapon]._time!=0f;
	}

	public bool IsWeaponReloading()
	{
		return Weapons [CurrentWeapon]._reload;
	}

	public int GetCurrentWeapon()
	{
		return CurrentWeapon;
	}

	public Weapon GetCurrentWeaponObject()
	{
		return Weapons[CurrentWeapon];
	}

	public void SwitchWeapon(int w)
	{
		// Indices that are out of range or not carried are ignored.
		if (w <= Weapons.Length - 1 && w > -1 && Weapons[w].Enabled) 
		{
			CurrentWeapon = w;
			// Shotgun and rifle share animator value 1.
			switch(Weapons[w].AnimationType)
			{
			    case WeaponType.Cold:
				animator.SetInteger ("Weapon", 2);
				break;
			    case WeaponType.Pistol:
				animator.SetInteger ("Weapon", 0);
				break;
			    case WeaponType.Rifle:
				animator.SetInteger ("Weapon", 1);
				break;
			    case WeaponType.Shotgun:
				animator.SetInteger ("Weapon", 1);
				break;
			}
			animator.SetInteger ("WeaponIndex", CurrentWeapon);

			// Moves w to the front, then sends the new second entry to the back, so repeated
			// switches cycle through the list. For example [A,B,C] switched to B becomes [B,A,C]
			// and then [B,C,A], making C next.
			for (int i = 0; i < SelectedWeapons.Count; i++) 
			{
				if (SelectedWeapons [i] == CurrentWeapon) 
				{
					SelectedWeapons.RemoveAt (i);
					SelectedWeapons.Insert (0, CurrentWeapon);
					break;
				}
			}

			if (SelectedWeapons.Count > 1) 
			{
				int temp = SelectedWeapons [1];
				SelectedWeapons.RemoveAt (1);
				SelectedWeapons.Add (temp);
			}

			// With more than three weapons carried, none of these branches runs and the icons keep
			// their old sprites.
			if (SelectedWeapons.Count == 1) 
			{
				OutIcon3.sprite = EmptySlot;
				OutIcon2.sprite = EmptySlot;

				OutIcon.sprite = Weapons [SelectedWeapons [0]].Icon;
			}

			if(SelectedWeapons.Count == 2)
			{
				OutIcon3.sprite = EmptySlot;

				OutIcon.sprite = Weapons[SelectedWeapons[0]].Icon;
				OutIcon2.sprite = Weapons[SelectedWeapons[1]].Icon;
			}

			if (SelectedWeapons.Count == 3) 
			{
				OutIcon.sprite = Weapons [SelectedWeapons [0]].Icon;
				OutIcon2.sprite = Weapons [SelectedWeapons [1]].Icon;
				OutIcon3.sprite = Weapons [SelectedWeapons [2]].Icon;
			}
				
			// Every weapon needs a Model. All models are hidden before the held one is shown.
			foreach(Weapon _weapon in Weapons)
				_weapon.Model.SetActive(false);
			
			Weapons[w].Model.SetActive(true);

		}
	}
	public void OnGUI()
	{
		if (IsWeaponReloading () || GetComponent<PlayerController> ().IsHealing()) {
			if (Time.timeScale > 0f) {
				// The y value is flipped because screen points start at the bottom and GUI rects
				// at the top. The 64-pixel warning is centred on the head, with its top 100 pixels
				// above it.
				Vector3 point = Camera.main.WorldToScreenPoint (head.position);
				GUI.DrawTexture (new Rect (point.x - 32, Screen.height - point.y - 100, 64, 64), GetComponent<PlayerController> ().GUIInfo.PlayerWarning);
			}
		}

	}

}
