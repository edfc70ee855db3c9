// The host's part: loads the scene, presses the menu choice given on the command line, plays the
// intro's events, runs the frames until a death reloads the level or ten minutes pass, and prints
// what happened.
using System;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string choice = args.Length > 0 ? args[0] : "";
		Scene.Load();
		Host.Frame();
		int level = Host.levelsLoaded;
		switch (choice)
		{
			case "solo":
				Scene.menu.Solo();
				break;
			case "multi":
				Scene.menu.Multi();
				break;
			case "ad":
				Scene.menu.Solo(true);
				Host.Frame();
				Scene.menu.Ad();
				Host.Frame();
				break;
			case "site":
				Scene.menu.Site();
				// Nothing else happens in the menu: the user leaves with Escape.
				Host.Frame();
				Input.keysDown.Add(KeyCode.Escape);
				break;
			default:
				Console.Error.WriteLine("usage: dotnet run --project example -- solo | multi | ad | site");
				return 2;
		}
		ZombieSpawner spawner = Scene.spawner;
		if (Scene.intro.GetComponent<Animator>().enabled)
			Scene.PlayIntro();
		Controls[] players = GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<Controls>()).ToArray();
		foreach (Controls p in players)
			Console.WriteLine("Player " + (p.id + 1) + ": " + p.gameObject.name + ", " + p.controls + (Weapon.cheat ? ", infinite ammo" : ""));
		while (!Host.quit && Host.levelsLoaded == level && Time.realtimeSinceStartup < 600)
			Host.Frame();

		Console.WriteLine(Host.quit ? "Quit." : Host.levelsLoaded > level ? "Level reloaded." : "Time is up.");
		Console.WriteLine("Zombies killed: " + spawner.zombiesKilled);
		foreach (Controls p in players)
			Console.WriteLine("Player " + (p.id + 1) + " PV: " + p.PV);
		Console.WriteLine("Trophies: " + string.Join(", ", GJAPI.Trophies.unlocked));
		Console.WriteLine("Scores: " + string.Join("; ", GJAPI.Scores.table.Select(e => e.score + " (" + (e.guest ?? "signed-in user") + ")")));
		return 0;
	}
}
