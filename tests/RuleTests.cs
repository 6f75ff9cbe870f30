/*
 * Exercises single rules on objects built directly in a launched scene: which content a marker
 * spawns, how path walkers move, pool reuse, damage, game-end counters and event cleanup on
 * destroy. Spawn rolls are forced by SeedFor, which searches System.Random seeds and hands the
 * match to UnityEngine.Random.InitState, so these tests rely on both producing the same rolls for
 * a seed.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Launcher;

public class SpawnRuleTests
{
	/// <summary>A seed whose first rolls of Random.Range(0, 100) are the ones given.</summary>
	static int SeedFor(params int[] rolls)
	{
		// No upper bound: the first seed whose leading rolls equal the given ones in order is
		// returned, and All stops at the first mismatch; each extra roll makes the search about a
		// hundred times longer.
		for (int seed = 0; ; seed++)
		{
			var rng = new System.Random(seed);
			if (rolls.All(r => rng.Next(0, 100) == r)) return seed;
		}
	}

	/// <summary>A marker already below the spawn line spawns at once; returns what it spawned.</summary>
	static string Spawn(string marker, params int[] rolls)
	{
		// A new object sits at the origin, already under the spawn line, so adding the spawner
		// spawns at once; its first child's name is the result, or null when the roll spawned
		// nothing.
		Random.InitState(SeedFor(rolls));
		GameObject go = new GameObject(marker);
		go.AddComponent<LevelContentSpawner>();
		return go.transform.childCount > 0 ? go.transform.GetChild(0).name : null;
	}

	[Fact]
	public void MarkerNamesAndChancesPickTheContent()
	{
		Scene scene = Launcher.Start();
		// Marker rolls need the current level set on the spawner first.
		scene.spawner.curLevelInfo = scene.levels[0];
		// Asteroid uses two rolls: the first picks the variant (29 gives A, 30 gives B, 60 gives
		// C) and the second must be 70 or less, since 71 spawns nothing.
		Assert.Equal("Asteroid A", Spawn("Asteroid", 29, 70));
		Assert.Equal("Asteroid B", Spawn("Asteroid", 30, 0));
		Assert.Equal("Asteroid C", Spawn("Asteroid", 60, 0));
		Assert.Null(Spawn("Asteroid", 0, 71));
		// A mine spawns on 55 but not on 56.
		Assert.Equal("Mine", Spawn("Mine", 55));
		Assert.Null(Spawn("Mine", 56));
		Assert.Equal("Star 2", Spawn("Star 2", 99));

		// Once Nebula_Star_2 is stored the star marker gives a Shard instead, at 50 or less.
		PlayerPrefs.SetInt("Nebula_Star_2", 0);
		Assert.Equal("Shard", Spawn("Star 2", 50));
		Assert.Null(Spawn("Star 2", 51));

		// After the first level is complete a Star 3 marker yields a Shard, and the asteroid limit
		// rises from 70 to 75.
		scene.spawner.firstLevelComplete = true;
		Assert.Equal("Shard", Spawn("Star 3", 60));
		Assert.Equal("Asteroid A", Spawn("Asteroid", 0, 75));
		Assert.Null(Spawn("Asteroid", 0, 76));
		Assert.Null(Spawn("Nothing Like It", 0));
	}
}

public class PathRuleTests
{
	/// <summary>
	/// The point children get their positions while the path is inactive; it is activated only once
	/// every point is placed.
	/// </summary>
	static PathInfo Path(bool loop, params float[] xs)
	{
		GameObject go = new GameObject("Test Path");
		go.SetActive(false);
		PathInfo path = go.AddComponent<PathInfo>();
		path.loop = loop;
		foreach (float x in xs) new GameObject("P").transform.SetParent(go.transform, false);
		for (int i = 0; i < xs.Length; i++) go.transform.GetChild(i).localPosition = new Vector3(xs[i], 0);
		go.SetActive(true);
		return path;
	}

	static Transform Walker(PathInfo path, PathNav.PathEndAction end, float start = 0)
	{
		GameObject go = new GameObject("Walker");
		go.SetActive(false);
		PathNav nav = go.AddComponent<PathNav>();
		nav.path = path;
		nav.pathEndAction = end;
		nav.inputAction = PathNav.InputAction.Reverse;
		nav.startPoint = start;
		nav.autoActivate = true;
		go.SetActive(true);
		return go.transform;
	}

	[Fact]
	public void PositionsFollowDistanceAndTheEndActionsDiffer()
	{
		Scene scene = Launcher.Start();
		PathInfo path = Path(false, 0, 3, 10);
		// On points 0, 3 and 10 the parameter is a fraction of the length 10: 0.3 gives x = 3 and
		// 0.65 gives x = 6.5.
		Assert.Equal(new Vector3(3, 0), path.GetLocalPosition(0.3f));
		Assert.Equal(new Vector3(6.5f, 0), path.GetLocalPosition(0.65f));
		Assert.Equal(new Vector3(10, 0), path.GetPosition(1));

		PathInfo unit = Path(false, 0, 1);
		Transform halt = Walker(unit, PathNav.PathEndAction.Halt);
		Transform stop = Walker(unit, PathNav.PathEndAction.Stop);
		Transform bounce = Walker(unit, PathNav.PathEndAction.Reverse);
		Transform wrap = Walker(Path(true, 0, 1), PathNav.PathEndAction.Halt, 0.5f);
		Launcher.Do("wait 1.5");
		Assert.Equal(1f, halt.position.x, 2);
		Assert.Equal(1f, stop.position.x, 2);
		Assert.Equal(0.7f, bounce.position.x, 1);
		Assert.Equal(0.8f, wrap.position.x, 1);

		// Every walker was set to reverse on input, so one input call reaches all four: the halted
		// walker heads back, the stopped one stays at its end, and the bouncing and looping ones
		// turn around.
		scene.input.Input();
		Launcher.Do("wait 0.5");
		Assert.Equal(0.5f, halt.position.x, 1);
		Assert.Equal(1f, stop.position.x, 2);
		Assert.Equal(0.8f, bounce.position.x, 1);
		Assert.Equal(0.3f, wrap.position.x, 1);
	}
}

public class PoolRuleTests
{
	[Fact]
	public void RecycledInstancesAreReusedWithTheirPartsAndDestroyedOnesNever()
	{
		Scene scene = Launcher.Start();
		GameObject mine = scene.spawner.levelContents[4];
		Transform parent = new GameObject("Parent").transform;
		parent.position = new Vector3(5, 5);

		// Spawning under a parent adds the offset to the parent's position: (5, 5) plus (1, 2)
		// gives (6, 7).
		GameObject first = ObjectPool.Spawn(mine, parent, new Vector3(1, 2));
		Assert.True(first.activeInHierarchy);
		Assert.Equal(new Vector3(6, 7), first.transform.position);
		Transform part = first.transform.Find("Explosion");
		// Recycling a part of a pooled instance leaves it active.
		ObjectPool.Recycle(part);
		Assert.True(part.gameObject.activeSelf);

		ObjectPool.Recycle(first);
		Assert.False(first.activeSelf);
		// A second Recycle of an already pooled instance does not queue it twice: the next Spawn
		// returns it, the one after makes a new instance.
		ObjectPool.Recycle(first);
		Assert.Same(first, ObjectPool.Spawn(mine, Vector3.zero));
		Assert.Same(part, first.transform.Find("Explosion"));
		Assert.NotSame(first, ObjectPool.Spawn(mine, Vector3.zero));

		ObjectPool.Recycle(first);
		// A destroyed instance is never handed out again even though it was recycled first.
		Object.Destroy(first);
		Assert.NotSame(first, ObjectPool.Spawn(mine, Vector3.zero));
	}
}

public class DamageRuleTests
{

	static int Count(string line) { return Host.Output.Count(l => l == line); }

	[Fact]
	public void LifeSupportAddsALifeAndPickupTouchesDoNotHurt()
	{
		Scene scene = Launcher.AtLevelSelect();
		PlayerPrefs.SetInt("PowerUp_Life Support", 0);
		Random.InitState(0);
		Launcher.Do("tap Play", "wait 1");
		GameObject lifeSupport = GameObject.Find("Life Support");
		// Each asteroid is spawned on the player and removed after 0.1 s; the 1.5 s wait outlasts
		// the shield so the next one can hurt. With Life Support owned the warning starts on the
		// third hit and the run ends on the fourth.
		for (int hit = 1; hit <= 4; hit++)
		{
			GameObject asteroid = ObjectPool.Spawn(scene.spawner.levelContents[0], Player().transform.position);
			Launcher.Do("wait 0.1");
			ObjectPool.Recycle(asteroid);
			Launcher.Do("wait 1.5");
			Assert.Equal(hit, Count("[sound] Hit"));
			Assert.False(lifeSupport.GetComponent<SpriteRenderer>().enabled);
			Assert.Equal(hit >= 3 ? 1 : 0, Count("[sound] Last Life Warning (loop)"));
			Assert.Equal(hit == 4, scene.gameState.end.enabled);
		}
	}

	[Fact]
	public void AMineExplodesAfterItsFuse()
	{
		Scene scene = Launcher.Playing(0);
		GameObject mine = ObjectPool.Spawn(scene.spawner.levelContents[4], Player().transform.position);
		// The fuse runs out between 0.9 s and 1.1 s; by 1.3 s the mine is gone and its explosion
		// collider is off.
		Launcher.Do("wait 0.9");
		Assert.Equal(0, Count("[sound] Hit"));
		Launcher.Do("wait 0.2");
		Assert.Equal(1, Count("[sound] Hit"));
		Launcher.Do("wait 0.2");
		Assert.False(mine.activeSelf);
		Assert.False(mine.transform.Find("Explosion").GetComponent<CircleCollider2D>().enabled);
	}
}

public class GameEndRuleTests
{
	[Fact]
	public void APopupAdPlaysEverySixthGameOverUntilAdsAreRemoved()
	{
		Scene scene = Launcher.Start();
		for (int i = 1; i <= 12; i++)
		{
			// Setting NoPopup before the seventh game over keeps the twelfth from showing a second
			// ad.
			if (i == 7) PlayerPrefs.SetInt("NoPopup", 0);
			scene.gameState.EndGame();
			Assert.Equal(i >= 6 ? 1 : 0, Host.Output.Count(l => l.StartsWith("[ad]")));
		}
	}

	[Fact]
	public void AnAchievementIsUnlockedOnceAtItsTarget()
	{
		Scene scene = Launcher.Playing(0);
		int before = Host.Output.Count(l => l == "[log] Achievement Unlocks");
		for (int i = 1; i <= 7; i++)
		{
			// The fifth direction change logs the unlock; later taps do not log it again.
			Launcher.Do("tap Input Area");
			Assert.Equal(i >= 5 ? 1 : 0, Host.Output.Count(l => l == "[log] Achievement Unlocks") - before);
		}
	}
}

public class SceneRuleTests
{
	[Fact]
	public void ADestroyedSceneLeavesNoHandlersOnTheGamesEvents()
	{
		Launcher.Playing(1);
		// The roots are collected into an array before any is destroyed; afterwards no static game
		// event may still hold a Component target.
		foreach (Transform root in Host.AllActive<Transform>().Where(t => t.parent == null).ToArray())
			Object.Destroy(root.gameObject);
		var left = Launcher.GameEvents().Select(f => (System.Delegate)f.GetValue(null)).Where(d => d != null)
			.SelectMany(d => d.GetInvocationList()).Select(d => d.Target).OfType<Component>();
		Assert.Empty(left);
	}
}
