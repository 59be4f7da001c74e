/*
 * A pickup that adds itself to GameController.ItemArray on Start. Its OnDestroy event takes it
 * back out when DestroyItem destroys the object.
 */
using UnityEngine;

// Класс бонусов

public class Item : MonoBehaviour 
{
    public Texture2D Icon;

    // Типы бонусов
    public enum ItemClassType
    {
        Bat = 0,
        Axe = 1,

        Pistol = 2,
        Magnum = 3,

        AK74 = 4,
        M4A1 = 5,
        UMP45 = 6,
        UZI = 7,

        Shotgun = 8,

        GrenadeLauncher = 9,

        FirstAid = 10,
        AmmoBox = 11
    }

    public ItemClassType ItemType;

    public string Name = "Item";

    public float Scale = 1.0f;

    public delegate void DestroyEvent();
    public event DestroyEvent OnDestroy;

	void Start()
	{
        GameController.ItemArray.Add(this);
        // Registration and removal happen only through DestroyItem.
        OnDestroy += delegate() { GameController.ItemArray.Remove(this); };
	}

    public void DestroyItem()
    {
        if (OnDestroy != null) { OnDestroy(); }
        Destroy(gameObject);
    }
}
