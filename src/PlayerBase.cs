using UnityEngine;
using UnityEngine.UI;

public class PlayerBase : MonoBehaviour {
	public float MaxHealth = 100.0f;
	public float Health = 100.0f;
	
	[HideInInspector]
	public float back_force;
	
	// Торможение
	public float BackForceDecceleration = 0.01f;
	
	[HideInInspector]
	public Vector3 back_force_vec = Vector3.zero;

	public GUIInfo GUIInfo;

	// Units per second
	public float Speed = 5f;

	// Statistics for the level end
	[HideInInspector]
	public int infectedKilled;
	[HideInInspector]
	public float bossesDamage;
	[HideInInspector]
	public float damageReceived;

	// Seconds a first aid kit takes
	public float HealTime = 3f;

	bool hasFirstAid;
	float healTime;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void FixedUpdate ()
	{
		// The push a zombie gave: a distance per step that falls by BackForceDecceleration each step
		if (back_force > 0f)
		{
			transform.position += back_force_vec * back_force;
			back_force -= BackForceDecceleration;
		}

		// Items within reach are taken; a second first aid kit is left where it lies
		for (int i = GameController.ItemArray.Count - 1; i >= 0; i--)
		{
			Item item = GameController.ItemArray [i];
			if (Vector3.Distance (transform.position, item.transform.position) > 1.5f)
				continue;
			if (item.ItemType == Item.ItemClassType.FirstAid)
			{
				if (hasFirstAid)
					continue;
				hasFirstAid = true;
			}
			else
				TakeItem ((int)item.ItemType);
			item.DestroyItem ();
		}

		// A survivor whose health has run out is not healed
		if (Health <= 0f)
			healTime = 0f;
		if (healTime > 0f)
		{
			healTime -= Time.fixedDeltaTime;
			GetHealBar ().fillAmount = 1f - healTime / HealTime;
			if (healTime <= 0f)
			{
				Health = MaxHealth;
				hasFirstAid = false;
			}
		}
		else if (hasFirstAid && Health > 0f && Health < MaxHealth / 2 && !IsReloading ())
		{
			healTime = HealTime;
			GetHealBar ().transform.parent.gameObject.SetActive (true);
		}
	}

	// A weapon (its index) or the ammo box
	protected virtual void TakeItem (int type)
	{
	}

	protected virtual bool IsReloading ()
	{
		return false;
	}

	// The fill image of the survivor's reload bar
	protected virtual Image GetHealBar ()
	{
		return null;
	}

	public bool IsHealing ()
	{
		return healTime > 0f;
	}

	public bool GetHasFirstAid ()
	{
		return hasFirstAid;
	}

	// The descendant of that name, at any depth
	public Transform GetChild (Transform parent, string name)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild (i);
			if (child.name == name)
				return child;
			child = GetChild (child, name);
			if (child != null)
				return child;
		}
		return null;
	}
}

[System.Serializable]
public class GUIInfo
{
	public GUISkin DrawSkin;
	public Texture2D UseButton;
	public Texture2D PlayerWarning;
}
