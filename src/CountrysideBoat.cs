/*
 * Destroys the assigned Block object when RemoveBlock is called, removing it from the scene.
 */
using UnityEngine;

public class CountrysideBoat : MonoBehaviour
{
	public GameObject Block;
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void RemoveBlock ()
	{
		Destroy (Block);
	}
}
