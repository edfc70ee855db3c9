/*
 * Checks the menu and the intro. These tests cover what Solo, Multi, the gender buttons, the ad,
 * the site button and Escape do, and how the intro's events hand over to play. Each test starts
 * from the loaded scene, calls a menu action, then steps frames and inspects the intro's lists of
 * objects to enable and disable. Objects the intro destroys compare equal to null.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class MenuTests : SceneTest
{
	[Fact]
	public void SoloGameAIPartnerKillsRisenZombies()
	{
		Scene.menu.Solo();
		Scene.PlayIntro();
		// Allows up to 3000 frames for the AI partner to score the first kill.
		for (int i = 0; i < 3000 && ZombieSpawner.instance.zombiesKilled == 0; i++)
			Host.Frame();
		Assert.True(ZombieSpawner.instance.zombiesKilled > 0);
	}

	[Fact]
	public void SoloGivesTouchAndAIAndMakesTheCoupleFromThePlayers()
	{
		// The wedding places are read before Solo because Solo destroys them; the test checks this
		// below.
		Transform groomPlace = Scene.intro.marie, bridePlace = Scene.intro.mariee;
		Vector3 groomAt = groomPlace.position;
		Scene.menu.Solo();
		Host.Frame();
		Controls[] players = Scene.intro.toEnable.Select(p => p.GetComponent<Controls>()).ToArray();
		// Player 0 gets touch and player 1 gets the AI, with ids 0 and 1, and the camera follows
		// these two objects.
		Assert.Equal(new[] { Controls.ControlsMode.Tactile, Controls.ControlsMode.AI }, players.Select(p => p.controls));
		Assert.Equal(new[] { 0, 1 }, players.Select(p => p.id));
		Assert.Equal(players.Select(p => p.gameObject), CameraTarget.instance.players);
		Assert.True(groomPlace == null && bridePlace == null);
		Transform set = Scene.intro.toDisable[0].transform;
		// The groom in the first disabled set stands where the groom's place was. He carries no
		// Controls, weapon or Animator.
		GameObject groom = Enumerable.Range(0, set.childCount).Select(set.GetChild).First(t => t.gameObject.name == "Marié").gameObject;
		Assert.Equal(groomAt, groom.transform.position);
		Assert.True(groom.GetComponent<Controls>() == null && groom.GetComponentInChildren<Weapon>() == null && groom.GetComponent<Animator>() == null);
		Assert.Contains(Enumerable.Range(0, set.childCount), i => set.GetChild(i).gameObject.name == "Mariée");
	}

	[Fact]
	public void SoloAskedWithTheAdShowsTheOffer()
	{
		// Passing true shows the ad group instead of the menu, and no player has been prepared
		// yet.
		Scene.menu.Solo(true);
		Assert.True(Scene.menu.groupAd.activeSelf);
		Assert.False(Scene.menu.groupMenu.activeSelf);
		Assert.Null(Scene.intro.toEnable[0]);
	}

	[Fact]
	public void MultiGivesTouchAndGamepadAndASecondCoopGameATrophy()
	{
		// Multi gives touch and a controller. Trophy 19958 appears only with the second Multi,
		// after a reload, so the count of games survives Scene.Load.
		Scene.menu.Multi();
		Assert.True(Controls.multiplayer);
		Assert.Equal(new[] { Controls.ControlsMode.Tactile, Controls.ControlsMode.Controller }, Scene.intro.toEnable.Select(p => p.GetComponent<Controls>().controls));
		Assert.DoesNotContain(19958u, GJAPI.Trophies.unlocked);
		Scene.Load();
		Host.Frame();
		Scene.menu.Multi();
		Assert.Contains(19958u, GJAPI.Trophies.unlocked);
	}

	[Fact]
	public void GenderButtonsChooseThePrefabs()
	{
		Scene.menu.Solo();
		// By default the players are male and female. One Next on the first button swaps its image
		// to sprite2, and then both players are female, under distinct names.
		Assert.Equal(new[] { "male", "female" }, Scene.intro.toEnable.Select(p => p.GetComponent<Controls>().gender));

		Scene.Load();
		Host.Frame();
		SwitchImage button = Scene.menu.sexes[0];
		button.Next();
		Assert.Same(button.sprite2, button.GetComponent<UnityEngine.UI.Image>().sprite);
		Scene.menu.Solo();
		GameObject[] players = Scene.intro.toEnable;
		Assert.All(players, p => Assert.Equal("female", p.GetComponent<Controls>().gender));
		Assert.NotEqual(players[0].name, players[1].name);
	}

	[Fact]
	public void AdGivesInfiniteAmmoWhenFinishedOnly()
	{
		Scene.menu.Solo(true);
		// While the ad is pending, the text reads Loading Ad... and the button is locked. A failed
		// or skipped result reports its outcome and re-enables the button. Only a finished ad
		// turns on the cheat, starts the intro animator and gives player 2 the AI.
		Advertisement.viewerResult = ShowResult.Failed;
		Scene.menu.Ad();
		Assert.Equal("Loading Ad...", Scene.menu.adText.text);
		Assert.False(Scene.menu.adButton.interactable);
		Host.Frame();
		Assert.Equal("Failed", Scene.menu.adText.text);

		Advertisement.viewerResult = ShowResult.Skipped;
		Scene.menu.Ad();
		Host.Frame();
		Assert.True(Scene.menu.adButton.interactable);
		Assert.StartsWith("Ad skipped.", Scene.menu.adText.text);
		Assert.False(Weapon.cheat);

		Advertisement.viewerResult = ShowResult.Finished;
		Scene.menu.Ad();
		Host.Frame();
		Assert.True(Weapon.cheat);
		Assert.True(Scene.intro.GetComponent<Animator>().enabled);
		Assert.Equal(Controls.ControlsMode.AI, Scene.intro.toEnable[1].GetComponent<Controls>().controls);
	}

	[Fact]
	public void SiteOpensTheStudioAndEscapeQuits()
	{
		StringWriter output = new StringWriter();
		System.Console.SetOut(output);
		// Site writes the address to the console, and a single Escape press quits.
		Scene.menu.Site();
		Assert.Contains("http://www.daldaria.com", output.ToString());
		Assert.False(Host.quit);
		Press(KeyCode.Escape);
		Assert.True(Host.quit);
	}

	[Fact]
	public void IntroEventsTurnTheGuestsAndStartTheGame()
	{
		Scene.menu.Solo();
		Host.Frame();
		Intro intro = Scene.intro;
		Invite[] guests = intro.invites;
		Zombie[] zombies = guests.Select(g => g.zombie).ToArray();
		Assert.False(intro.canvas.enabled);

		// Run in order, the intro's events do this: SwitchMusic swaps the audio, TurnToZombies
		// detaches and shows the zombies and hides the guests, and StartGame enables the zombies,
		// the spawner and the players, hides the first set and destroys the guests.
		intro.SwitchMusic();
		Assert.True(intro.music.enabled);
		Assert.False(intro.GetComponent<AudioSource>().enabled);

		intro.TurnToZombies();
		Assert.All(zombies, z => Assert.True(z.gameObject.activeSelf && z.transform.parent == null));
		Assert.All(guests, g => Assert.False(g.gameObject.activeSelf));

		intro.StartGame();
		Host.Frame();
		Assert.True(intro.canvas.enabled && intro.zombieSpawner.enabled);
		Assert.All(zombies, z => Assert.True(z.enabled));
		Assert.All(intro.toEnable, p => Assert.True(p.activeSelf));
		Assert.False(intro.toDisable[0].activeSelf);
		Assert.All(guests, g => Assert.True(g == null));
	}
}
