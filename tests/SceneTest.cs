using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The game keeps static state: no parallel runs.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the example's scene anew, as the game starts, and drives it as the host does.
/// </summary>
public abstract class SceneTest
{
	protected SceneTest()
	{
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		Host.quit = false;
		Controls.multiplayer = false;
		Advertisement.viewerResult = ShowResult.Finished;
		GJAPI.Scores.table.Clear();
		GJAPI.Trophies.unlocked.Clear();
		Scene.Load();
		Host.Frame();
	}

	protected static Controls[] Players => GameObject.FindGameObjectsWithTag("Player").Select(p => p.GetComponent<Controls>()).OrderBy(p => p.id).ToArray();

	/// <summary>
	/// Multi, the intro, then the guests' zombies gone and the spawner left waiting: player 1 on
	/// touch and player 2 on the gamepad stand still without input.
	/// </summary>
	protected static Controls[] PlayMulti()
	{
		Scene.menu.Multi();
		Scene.PlayIntro();
		foreach (GameObject zombie in GameObject.FindGameObjectsWithTag("Zombie"))
			Object.Destroy(zombie);
		Host.Frame();
		return Players;
	}

	protected static GameObject Spawn(GameObject prefab, Vector3 position) => (GameObject)Object.Instantiate(prefab, position, Quaternion.identity);

	/// <summary>
	/// Runs frames, setting the input before each as the host does.
	/// </summary>
	protected static void Hold(int frames, System.Action input)
	{
		for (int i = 0; i < frames; i++)
		{
			input();
			Host.Frame();
		}
	}

	protected static void Press(params KeyCode[] keys)
	{
		foreach (KeyCode key in keys)
			Hold(1, () => Input.keysDown.Add(key));
	}
}
