using System.IO;
using UnityEngine;
using Xunit;

// The game is one process-wide loop: its tests take turns.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Starts the game as the example does and brings it to where a test begins, with the input a user types.
static class Play
{
	// A new start with no stored choices
	public static string Start ()
	{
		File.Delete (PlayerPrefs.Path);
		Game.Start ();
		return Game.Screen ();
	}

	// The menu, once its loading screen has faded out
	public static string Menu ()
	{
		Start ();
		Game.Type ("Mouse0");
		return Game.Type ("80");
	}

	// A campaign level chosen and started in the menu, once its loading screen has gone
	public static string Level (int campaign, int survivors = 1, int character = 0)
	{
		Menu ();
		Game.Type ("select:Campaign=" + campaign + " select:Survivors=" + survivors + " select:Character=" + character);
		Game.Type ("click:StartCampaign");
		Game.Type ("60");
		return Game.Type ("80");
	}

	public static T Find<T> () where T : Object => Object.FindObjectOfType<T> ();
}
