/*
 * Drives the menus through Launcher: each test starts a fresh scene with its own save file, issues
 * typed commands such as "tap" and "wait", then checks PlayerPrefs keys, which game-state canvases
 * are enabled and the text dump from Program.Screen. The tests cover the privacy policy gate,
 * browsing and unlocking levels, pausing, and leaving a run for the menu.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static Launcher;

public class MenuTests
{
	[Fact]
	public void PrivacyPolicyShowsOnFirstLaunchOnlyUntilAccepted()
	{
		// Both launches share this save path, so the second Start reads the acceptance written by
		// the first.
		string save = Launcher.NewSave();
		Scene scene = Launcher.Start(save);
		Assert.True(scene.gameState.privacyPolicy.enabled);
		Assert.False(scene.gameState.start.enabled);

		Launcher.Do("wait 1", "tap Accept");
		Assert.True(PlayerPrefs.HasKey("AcceptedPolicy"));
		Assert.False(scene.gameState.privacyPolicy.enabled);
		Assert.True(scene.gameState.start.enabled);

		// With the policy already accepted, a relaunch skips the policy and lands on the main
		// menu, whose dump lists the Level Select button.
		scene = Launcher.Start(save);
		Assert.False(scene.gameState.privacyPolicy.enabled);
		Assert.Contains("[Level Select]", Program.Screen());
	}


	[Fact]
	public void LevelSelectShowsTheLevelAndNavigatesBetweenTheEnds()
	{
		Scene scene = Launcher.AtLevelSelect();
		// These keys are written after the screen was built, so the Next and Back taps below are
		// what make it read them again.
		PlayerPrefs.SetInt("Nebula_Star_2", 0);
		PlayerPrefs.SetInt("Nebula_HighScore", 42);
		Launcher.Do("tap Next", "tap Back");
		string screen = Program.Screen();
		Assert.Contains("\"Level 1\"", screen);
		Assert.Contains("\"- The Nebula -\"", screen);
		Assert.Contains("\"42\"", screen);
		Assert.Contains("Background: bg nebula", screen);
		Assert.Contains("[Back] (x)", screen);
		// Setting only Nebula_Star_2 lights slot 3 while slots 2 and 4 stay empty, and no slot 1
		// is listed at all.
		Assert.Contains("Star Slot 2: star empty\n  Star Slot 3: star lit\n  Star Slot 4: star empty", screen);
		Assert.DoesNotContain("Star Slot 1", screen);
		Assert.Equal(0.3f, GameObject.Find("Back").transform.GetChild(0).GetComponent<UnityEngine.UI.Image>().color.a);
		GameObject path = GameObject.Find("Path Nebula");
		Assert.Equal(new Vector3(0, 2), path.transform.position);
		Assert.Equal(10, path.GetComponentsInChildren<PathDrawPoint>().Length);

		Launcher.Do("tap Next");
		Assert.Contains("\"Level 2\"", Program.Screen());
		Assert.Contains("[Next] (x)", Program.Screen());
		// Level 2 is the far end: another Next leaves it in place, and the Nebula path is gone.
		Launcher.Do("tap Next");
		Assert.Contains("\"Level 2\"", Program.Screen());
		Assert.Null(GameObject.Find("Path Nebula"));
	}

	[Fact]
	public void ALockedLevelAsksForStarsThenShardsThenUnlocks()
	{
		Scene scene = Launcher.AtLevelSelect();
		Launcher.Do("tap Next");
		// Level 2 starts locked and asks for 2 stars; with none there is no Unlock button.
		Assert.Contains("Collect <color=yellow>2</color>", Text("Locked Text"));
		Assert.Null(GameObject.Find("Unlock"));

		PlayerPrefs.SetInt("Star", 2);
		PlayerPrefs.SetInt("Shard", 29);
		Launcher.Do("tap Back", "tap Next");
		Assert.Contains("[Unlock] (x)", Program.Screen());
		// With the stars met the price is 30 shards, so 29 is one short and the tap below must not
		// unlock.
		Assert.Equal("30", Text("Unlock Price"));
		Launcher.Do("tap Unlock");
		Assert.False(PlayerPrefs.HasKey("Vortex_Unlocked"));

		PlayerPrefs.SetInt("Shard", 31);
		Launcher.Do("tap Back", "tap Next", "tap Unlock");
		// 31 shards minus the price of 30 leaves 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Shard"));
		Assert.True(PlayerPrefs.HasKey("Vortex_Unlocked"));
		string screen = Program.Screen();
		Assert.Contains("\"- The Vortex -\"", screen);
		Assert.Contains("Star Slot 3: star empty", screen);
		Assert.DoesNotContain("Star Slot 2", screen);
		Assert.Contains("\"1\"", screen);
	}

	[Fact]
	public void PauseFreezesTimeAndAsksBeforeLeaving()
	{
		Scene scene = Launcher.Playing(1);
		Launcher.Do("tap Pause");
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains("\"Paused\"\n  [Resume]\n  [Back To Menu]", Program.Screen());
		float y = GameObject.Find("Section Nebula").transform.position.y;
		Launcher.Do("wait 1", "tap Back To Menu");
		// With timeScale at 0 a full second of waiting leaves the section where it was.
		Assert.Equal(y, GameObject.Find("Section Nebula").transform.position.y);
		Assert.Contains("\"Back to the menu?\"\n  [Yes]\n  [No]", Program.Screen());
		Launcher.Do("tap No", "tap Resume", "wait 0.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(scene.gameState.pause.enabled);
		// After No and Resume the clock runs again and the section is lower, showing scrolling
		// resumed.
		Assert.True(GameObject.Find("Section Nebula").transform.position.y < y);
	}

	[Fact]
	public void BackToTheMenuPoolsTheRunAndCountsItsScore()
	{
		Scene scene = Launcher.Playing(1);
		GameObject section = GameObject.Find("Section Nebula");
		Launcher.Do("wait 2", "tap Pause", "tap Back To Menu", "tap Yes");
		Assert.True(scene.gameState.start.enabled);
		// Leaving deactivates the section rather than destroying it, so the pool can hand it out
		// again.
		Assert.False(section.activeSelf);
		Assert.Empty(Host.AllActive<PathNav>());
		Assert.Null(GameObject.Find("Player Path"));
		// Playing waits 1 s and this test 2 s more, so the run's score of 10 to 12 is added to the
		// total.
		Assert.InRange(PlayerPrefs.GetInt("_Statistic_Total_Score"), 10, 12);
		Assert.Equal("[sound] Menu (loop)", Host.Output.Last(l => l.StartsWith("[sound]")));
	}
}
