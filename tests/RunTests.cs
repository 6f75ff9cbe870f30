/*
 * Plays the first level with typed commands and checks what happens over time: score counting, the
 * tutorial fade, progress, the input rules, markers spawning and content being recycled, pickups,
 * hits, game over, revives and the endless continuation. Seeds passed to Playing make spawn rolls
 * repeat, so the same hits and pickups come at the same moments, while asserted ranges leave room
 * for frame steps.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Launcher;

public class RunTests
{
	static float Alpha(string name) { return GameObject.Find(name).GetComponent<TMP_Text>().color.a; }
	static int Score() { return int.Parse(Text("Score")); }
	static float PlayerX() { return Player().transform.position.x; }

	[Fact]
	public void PlayingSpawnsTheRunAndCountsUp()
	{
		Scene scene = Launcher.AtLevelSelect();
		Launcher.Do("tap Play");
		Assert.True(scene.gameState.inGame.enabled);
		// The player starts at (0, -3).
		Assert.Equal(new Vector3(0, -3), Player().transform.position);
		Assert.NotNull(GameObject.Find("Player Path"));
		Assert.NotNull(GameObject.Find("Section Nebula"));
		Assert.Contains("[sound] Game (loop)", Host.Output);
		Assert.Contains("[sound] Start Level", Host.Output);

		Launcher.Do("wait 1");
		float alpha = Alpha("Tutorial");
		Assert.InRange(alpha, 0.3f, 0.9f);
		// Score grows about 3 points a second: 3 to 5 after 1 s, 13 to 15 after 4 s.
		Assert.InRange(Score(), 3, 5);
		Launcher.Do("wait 3");
		Assert.InRange(Score(), 13, 15);
		Assert.InRange(GameObject.Find("Progress").GetComponent<Slider>().value, 0.05f, 0.3f);
		Launcher.Do("wait 4");
		// By 8 s the tutorial text has fully faded.
		Assert.True(Alpha("Tutorial") <= 0);
	}

	/// <summary>
	/// Samples the player's x across 0.1 s: +1 is moving right, -1 left, 0 standing still.
	/// </summary>
	static int Direction()
	{
		float x = PlayerX();
		Launcher.Do("wait 0.1");
		return System.Math.Sign(PlayerX() - x);
	}

	[Fact]
	public void TapReversesHoldStopsAndInputsAreBlockedWhenTheyShouldBe()
	{
		Launcher.AtLevelSelect();
		// This tap comes 0.3 s into the run, still inside the input block, so the player keeps
		// moving right.
		Launcher.Do("tap Play", "wait 0.3", "tap Input Area");
		Assert.Equal(1, Direction());

		Launcher.Do("wait 1.3");
		// 1.3 s later the player is moving left without any input, and the tap below turns it
		// right again.
		Assert.Equal(-1, Direction());
		Launcher.Do("tap Input Area");
		Assert.Equal(1, Direction());

		// Holding stops the player in place; releasing sends it the opposite way from before the
		// hold.
		Launcher.Do("down Input Area");
		float x = PlayerX();
		Launcher.Do("wait 0.5");
		Assert.Equal(x, PlayerX());
		Launcher.Do("up Input Area");
		Assert.Equal(-1, Direction());

		// A tap made while paused is ignored, so the direction after Resume is unchanged.
		Launcher.Do("tap Pause", "tap Input Area", "tap Resume");
		Assert.Equal(-1, Direction());
	}
}

public class RunContentTests
{
	static Transform Section() { return GameObject.Find("Section Nebula").transform; }

	[Fact]
	public void MarkersSpawnAtTheSpawnLineAndPassedContentIsRecycled()
	{
		Launcher.Playing(1);
		Transform marker = Section().Find("Asteroid");
		// The marker stays empty until it scrolls down to the spawn line near y = 6.
		Assert.Empty(marker.GetComponentsInChildren<CollideDamager>());
		Assert.True(Launcher.WaitUntil(() => marker.GetComponentsInChildren<CollideDamager>().Length > 0, 2));
		Assert.InRange(marker.position.y, 5.9f, 6f);
		GameObject asteroid = marker.GetComponentsInChildren<CollideDamager>().Single().gameObject;
		Assert.Contains(asteroid.name, new[] { "Asteroid A", "Asteroid B", "Asteroid C" });

		Assert.True(Launcher.WaitUntil(() => !asteroid.activeSelf, 10));
		// Content is recycled once it passes about y = -7, and that counts one avoided object.
		Assert.InRange(asteroid.transform.position.y, -7.1f, -7f);
		Assert.Equal(1, PlayerPrefs.GetInt("_Statistic_Total_AvoidObject"));
		Assert.True(Launcher.WaitFor("[sound] Shooting Star", 6));
		Assert.Equal("Shooting Star", Section().Find("Shooting Star").GetChild(0).name);
	}
}

public class PickupAndHitTests
{

	[Fact]
	public void ShardsAndStarsAreCollected()
	{
		// Seed 1 starts with exactly one collectible in play, the shard.
		Scene scene = Launcher.Playing(1);
		Collectible shard = Host.AllActive<Collectible>().Single();
		Vector3 scale = shard.transform.localScale;
		int score = int.Parse(Text("Score"));
		float start = Time.time;
		Assert.True(Launcher.WaitFor("[sound] Shard", 6));
		Assert.Equal(1, PlayerPrefs.GetInt("Shard"));
		Assert.Equal("1", Text("Shards"));
		Launcher.Do("wait 0.3");
		// The score rises one point per 0.3 s on its own, and the shard adds about 5 more; for 1.2
		// s elapsed, ticks is 4 and the gain must be 8 to 10.
		int ticks = (int)((Time.time - start) / 0.3f);
		Assert.InRange(int.Parse(Text("Score")) - score, ticks + 4, ticks + 6);
		// On pickup the shard grows past twice its size and fades, and is gone a second later.
		Assert.True(shard.transform.localScale.x > scale.x * 2);
		Assert.InRange(shard.GetComponent<SpriteRenderer>().color.a, 0.1f, 0.9f);
		Launcher.Do("wait 1");
		Assert.False(shard.gameObject.activeSelf);

		Assert.True(Launcher.WaitFor("[sound] Star", 6));
		Assert.Equal(1, PlayerPrefs.GetInt("Star"));
		// The first star stores Nebula_Star_1 and lights run star slot 2.
		Assert.True(PlayerPrefs.HasKey("Nebula_Star_1"));
		Assert.Contains("Run Star 2: star lit", Program.Screen());
		Assert.Contains("Run Star 3: star empty", Program.Screen());

		// Recycled mid-fade and spawned again, as the content recycler and spawner do: it stays.
		Collectible star = Host.AllActive<Collectible>().Single(c => c.type == Collectible.CollectType.Star);
		Launcher.Do("wait 0.3");
		ObjectPool.Recycle(star);
		Assert.Same(star.gameObject, ObjectPool.Spawn(scene.spawner.levelContents[6], Vector3.zero));
		Launcher.Do("wait 1");
		// Respawning resets the fade: the star is fully opaque again.
		Assert.Equal(1f, star.GetComponent<SpriteRenderer>().color.a);
	}

	[Fact]
	public void AHitCostsALifeWithShakeDamageAndAShortShield()
	{
		Scene scene = Launcher.Playing(1);
		Transform camera = GameObject.Find("Main Camera").transform;
		Assert.True(Launcher.WaitFor("[sound] Hit", 8));
		// A hit shakes the camera, which is back at the origin within 0.2 s.
		Assert.NotEqual(Vector3.zero, camera.position);
		Assert.Equal("headgear 1", Player().transform.Find("Headgear").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0.35f, Player().transform.Find("Body").GetComponent<SpriteRenderer>().color.a);
		// The hit swaps the headgear sprite, fades the body to 0.35 and turns the collider off as
		// a shield, back on about 1.6 s later.
		Assert.False(Player().GetComponent<CircleCollider2D>().enabled);
		Launcher.Do("wait 0.2");
		Assert.Equal(Vector3.zero, camera.position);
		Launcher.Do("wait 1.4");
		Assert.True(Player().GetComponent<CircleCollider2D>().enabled);

		Assert.True(Launcher.WaitFor("[sound] Hit", 8));
		// The second hit starts the last-life warning; a later one kills.
		Assert.Contains("[sound] Last Life Warning (loop)", Host.Output);
		Assert.False(scene.gameState.end.enabled);
		Assert.True(Launcher.WaitFor("[sound] Death", 15));
		Assert.True(scene.gameState.end.enabled);
	}
}

public class GameOverTests
{

	[Fact]
	public void GameOverShowsScoreHighScoreStarsRevivesAndProgress()
	{
		Scene scene = Launcher.Playing(1);
		Assert.True(Launcher.WaitFor("[sound] Hit", 8));
		PlayerPrefs.SetInt("PowerUp_Magnetic Field", 0);
		Assert.True(Launcher.WaitFor("[sound] Death"));
		// Power-ups last one run: the key set mid-run is gone after death.
		Assert.False(PlayerPrefs.HasKey("PowerUp_Magnetic Field"));
		// The end score is blank at death and filled in 0.25 s later.
		Assert.Equal("", Text("End Score"));
		Launcher.Do("wait 0.25");
		int score = PlayerPrefs.GetInt("Score");
		Assert.True(score > 50);
		Assert.Equal(score.ToString(), Text("End Score"));
		Assert.Equal(score, PlayerPrefs.GetInt("Nebula_HighScore"));
		Assert.Contains("[play games] score " + score + " posted to " + GPGSIds.leaderboard_tent, Host.Output);
		string screen = Program.Screen();
		Assert.Contains("\"New high score!\"", screen);
		Assert.Contains("\"Continue?\"", screen);
		Assert.Contains("[Revive Ad]", screen);
		// With no shards the shard revive is listed as not available, while the ad revive is.
		Assert.Contains("[Revive Shards] (x)", screen);
		Assert.Contains("End Star 2: star lit", screen);
		Assert.DoesNotContain("End Star 1", screen);
		Assert.InRange(GameObject.Find("Final Progress").GetComponent<Slider>().value, 0.3f, 0.95f);

		Launcher.Do("wait 1", "tap Try Again", "wait 5");
		Assert.InRange(GameObject.Find("Progress").GetComponent<Slider>().value, 0.05f, 0.5f);
	}

	[Fact]
	public void AFinishedAdRevivesOncePerRun()
	{
		Scene scene = Launcher.Playing(1);
		Assert.True(Launcher.WaitFor("[sound] Death"));
		Launcher.Do("wait 1", "tap Revive Ad");
		Assert.Contains("[ad] rewardedVideo ad: Finished", Host.Output);
		Assert.True(scene.gameState.inGame.enabled);
		Assert.False(scene.gameState.end.enabled);
		Assert.True(GameObject.Find("Input Area").GetComponent<Button>().interactable);
		float y = GameObject.Find("Section Nebula").transform.position.y;
		int score = PlayerPrefs.GetInt("Score");
		Launcher.Do("wait 1");
		Assert.True(GameObject.Find("Section Nebula").transform.position.y < y);
		// The revived run scrolls again and keeps counting from the saved score.
		Assert.InRange(int.Parse(Text("Score")), score + 2, score + 5);

		Assert.True(Launcher.WaitFor("[sound] Hit"));
		Assert.False(scene.gameState.end.enabled);
		Assert.True(Launcher.WaitFor("[sound] Death"));
		Launcher.Do("wait 0.3");
		string screen = Program.Screen();
		Assert.Contains("\"Try again?\"", screen);
		// After one revive the next game over offers only Try again.
		Assert.DoesNotContain("[Revive", screen);
	}

	[Fact]
	public void ShardsBuyARevive()
	{
		Scene scene = Launcher.Playing(1);
		PlayerPrefs.SetInt("Shard", 24);
		Assert.True(Launcher.WaitFor("[sound] Death"));
		Launcher.Do("wait 1", "tap Revive Shards");
		// 24 shards end at 5 after buying the revive, which is also counted.
		Assert.Equal(5, PlayerPrefs.GetInt("Shard"));
		Assert.Equal(1, PlayerPrefs.GetInt("_Statistic_Total_ReviveShard"));
		Assert.True(scene.gameState.inGame.enabled);
	}
}

public class LevelEndTests
{
	[Fact]
	public void ReachingTheLevelEndGoesEndless()
	{
		Scene scene = Launcher.Playing(6);
		GameObject section = GameObject.Find("Section Nebula");
		TMP_Text notice = GameObject.Find("Endless").GetComponent<TMP_Text>();
		// Seed 6 survives to the level end within 40 s; the section is destroyed and the progress
		// bar removed.
		Assert.True(Launcher.WaitUntil(() => section == null, 40));
		Assert.Null(GameObject.Find("Progress"));
		Assert.Equal(1, PlayerPrefs.GetInt("_Statistic_Total_LevelComplete"));
		Launcher.Do("wait 2");
		Assert.True(notice.color.a > 0.9f);
		Assert.Null(GameObject.Find("Section Nebula"));
		Launcher.Do("wait 1.1");
		LevelScroller next = GameObject.Find("Section Nebula").GetComponent<LevelScroller>();
		// The next endless section scrolls 0.65 faster than the base 1.5, and its star markers
		// yield shards.
		Assert.Equal(1.5f + 0.65f, next.scrollSpd, 3);
		Transform star = next.transform.Find("Star 1");
		Assert.True(Launcher.WaitUntil(() => star.childCount > 0, 5));
		Assert.Equal("Shard", star.GetChild(0).name);
		Assert.True(notice.color.a <= 0);

		Launcher.Do("tap Pause", "tap Back To Menu", "tap Yes");
		// Leaving after a completed level opens the rating prompt and records that it was shown.
		Assert.True(scene.rate.GetComponent<Canvas>().enabled);
		Assert.True(PlayerPrefs.HasKey("FirstRatePrompt"));
	}
}

public class WholeRunTests
{
	[Fact]
	public void ARunPlaysOutFromTypedCommands()
	{
		Launcher.Start();
		// The seed is set after launch but before any spawn, so the whole scripted run plays out
		// the same each time, ending in game over within the last 60 s wait.
		Random.InitState(3);
		Launcher.Do("wait 1", "tap Accept", "wait 1", "tap Level Select", "wait 1", "tap Play", "wait 4",
			"tap Input Area", "wait 1", "down Input Area", "wait 1", "up Input Area", "wait 60");
		string[] heard = Host.Output.ToArray();
		Assert.Contains("[sound] Direction Switch Hold", heard);
		Assert.Contains("[sound] Star", heard);
		Assert.Contains("[sound] Hit", heard);
		Assert.Contains("[sound] Death", heard);
		Assert.StartsWith("== Game Over ==", Program.Screen());
	}
}
