using UnityEngine;

public class PlayerBase : MonoBehaviour {
	public float MaxHealth = 100.0f;
	public float Health = 100.0f;
	
	[HideInInspector]
	public float back_force;
	
	// Торможение
	public float BackForceDecceleration = 0.01f;
	
	[HideInInspector]
	public Vector3 back_force_vec = Vector3.zero;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
