/*
 * Copies the campaign number, difficulty, character and survivor count held in GameController into
 * the four dropdowns when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampaignWindow : MonoBehaviour {

	public Dropdown Campaign;
	public Dropdown Difficulty;
	public Dropdown Character;
	public Dropdown Survivors;

	void Start()
	{
		Campaign.value = GameController.CampaignNumber;
		Difficulty.value = (int)GameController.DifficultyLevel;
		Character.value = (int)GameController.Character;
		Survivors.value = GameController.SurvivorsNumber;

	}

	void Update()
	{
	

	}

}
