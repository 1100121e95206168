// The start: loads the game as the engine would, then plays one mission with the clicks, key presses
// and weapon hits that a player gives. Everything else that happens is the game's own scripts.
using System;
using UnityEngine;

public static class Program
{
	static void Show(string step)
	{
		Console.WriteLine("---- " + step + " (t = " + Time.time.ToString("F1") + " s, health shown: " + Scenes.healthText.text + ")");
	}

	public static void Main()
	{
		Scenes.Register();
		Engine.LoadScene("Loading");
		Engine.Run(2f);
		Console.WriteLine("---- Loading: " + Scenes.splash.loadingText.text);
		Engine.Run(4f);
		Show("Loaded scene " + Engine.sceneName + ", the intro plays");
		Engine.Run(3f);

		Scenes.mission.disableEntrySceneObjects();
		Engine.Run(10f);
		Show("The soldier has been firing at the player");

		Engine.PressKey(KeyCode.Escape);
		Engine.Run(1f);
		Engine.PressKey(KeyCode.Escape);
		Engine.Run(0.5f);
		Show("Paused and resumed");

		for (int shot = 0; shot < 4; shot++)
		{
			Scenes.soldier.onHit();
			Engine.Run(0.1f);
		}
		Engine.Run(4f);
		Show("The soldier is down, the destination point is open: " + Scenes.mission.destinationPoint.activeSelf);

		Scenes.player.transform.position = Scenes.mission.destinationPoint.transform.position;
		Scenes.mission.enableVillainFightObjects();
		Engine.Run(20f);
		Show("The villain fight");

		while (Scenes.mission.CurrentMissionState == MissionManager.MissionState.Playing)
		{
			Scenes.villain.onHit();
			Engine.Run(0.1f);
		}
		Engine.Run(3f);
		Show("Mission state " + Scenes.mission.CurrentMissionState);
	}
}
