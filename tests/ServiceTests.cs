/*
 * Covers the services around play: options, data deletion, daily reward, power-up shop, cash shop,
 * rating, shard ads, Play Games sign-in and run statistics. Sound, ad, store and Play Games
 * activity shows up as tagged lines in Host.Output, which the tests filter by prefix.
 */
using System.Linq;
using GooglePlayGames;
using TMPro;
using UnityEngine;
using Xunit;
using static Launcher;

public class ServiceTests
{

	static Scene AtMainMenu()
	{
		Scene scene = Launcher.Start();
		Launcher.Do("wait 1", "tap Accept", "wait 1");
		return scene;
	}

	/// <summary>
	/// Only sound lines logged after index from.
	/// </summary>
	static string[] Sounds(int from) { return Host.Output.Skip(from).Where(l => l.StartsWith("[sound]")).ToArray(); }

	[Fact]
	public void OptionsMuteAtOnceAndDeleteDataAsksFirst()
	{
		Scene scene = AtMainMenu();
		Launcher.Do("tap Options");
		Assert.Equal("ON", Text("Music State"));
		Launcher.Do("tap Music", "tap SFX");
		Assert.Equal("OFF", Text("Music State"));
		Assert.Equal("OFF", Text("SFX State"));
		// Toggling takes effect at once: the background music source is already muted.
		Assert.True(scene.sound.transform.Find("BGM").GetComponent<AudioSource>().mute);

		int heard = Host.Output.Count;
		Launcher.Do("tap Close", "tap Level Select", "wait 1", "tap Play", "wait 1", "tap Input Area");
		Assert.True(Launcher.WaitFor("[log] Leaderboards Updated"));
		// With both muted, a whole menu trip and run logs no sound lines at all.
		Assert.Empty(Sounds(heard));

		Launcher.Do("wait 1", "tap Menu", "wait 1", "tap Options", "tap Delete Data");
		// Delete Data swaps itself for a confirm and a cancel button, and Cancel puts it back with
		// data kept.
		Assert.Contains("[Confirm Delete]\n  [Cancel Delete]", Program.Screen());
		Assert.DoesNotContain("[Delete Data]", Program.Screen());
		Launcher.Do("tap Cancel Delete");
		Assert.True(PlayerPrefs.HasKey("AcceptedPolicy"));
		Assert.Contains("[Delete Data]", Program.Screen());

		Launcher.Do("tap Delete Data", "tap Confirm Delete");
		Assert.False(PlayerPrefs.HasKey("AcceptedPolicy"));
		Assert.False(PlayerPrefs.HasKey("Nebula_HighScore"));
		// Confirming clears saved keys except Nebula_Unlocked, returns to the privacy policy,
		// closes options and shows 0 shards.
		Assert.True(PlayerPrefs.HasKey("Nebula_Unlocked"));
		Assert.True(scene.gameState.privacyPolicy.enabled);
		Assert.False(scene.options.GetComponent<Canvas>().enabled);
		Assert.Equal("0", Text("Shards"));
	}

	[Fact]
	public void TheDailyRewardIsClaimedOnce()
	{
		AtMainMenu();
		Launcher.Do("tap Daily Reward");
		Assert.Equal("Your daily reward: 50 shards!", Text("Reward Text"));
		Launcher.Do("tap Claim");
		Assert.Equal(50, PlayerPrefs.GetInt("Shard"));
		Assert.Equal("50", Text("Shards"));
		Launcher.Do("tap Daily Reward");
		Assert.Equal("Reward claimed. Come back tomorrow!", Text("Reward Text"));
		// Once claimed, the reward text changes and the Claim button is gone.
		Assert.Null(GameObject.Find("Claim"));
	}

	[Fact]
	public void PowerUpsAreBoughtWithShardsAndLastTheRun()
	{
		Scene scene = Launcher.AtLevelSelect();
		PlayerPrefs.SetInt("Shard", 10);
		Launcher.Do("tap Power Ups");
		// Magnetic Field is preselected and shown at 1.5 scale; at 20 shards, 10 leaves Buy
		// unavailable.
		Assert.Equal(Vector3.one * 1.5f, GameObject.Find("Magnetic Field").transform.localScale);
		Assert.Equal("20", Text("Power Up Price"));
		Assert.Contains("[Buy] (x)", Program.Screen());

		PlayerPrefs.SetInt("Shard", 90);
		Launcher.Do("tap Magnetic Field", "tap Buy");
		// 90 minus 20 for Magnetic Field leaves 70, which Booster and Life Support use up.
		Assert.Equal(70, PlayerPrefs.GetInt("Shard"));
		Assert.Contains("\"Done!\"", Program.Screen());
		Launcher.Do("tap Booster");
		Assert.Equal("Booster", Text("Power Up Name"));
		Assert.DoesNotContain("\"Done!\"", Program.Screen());
		Launcher.Do("tap Buy", "tap Life Support", "tap Buy", "tap Close");
		Assert.Equal(0, PlayerPrefs.GetInt("Shard"));

		Launcher.Do("tap Play", "wait 2");
		// In the run, Booster raises scroll speed to 2.5, Magnetic Field widens pickup radius to
		// 1.5 and Life Support shows its sprite.
		Assert.Equal(2.5f, GameObject.Find("Section Nebula").GetComponent<LevelScroller>().scrollSpd);
		Assert.Equal(1.5f, GameObject.Find("Pickup Collider").GetComponent<CircleCollider2D>().radius);
		Assert.True(GameObject.Find("Life Support").GetComponent<SpriteRenderer>().enabled);
		Assert.InRange(int.Parse(Text("Score")), 10, 12);
	}

	[Fact]
	public void TheCashShopGrantsOnlyWhatTheStoreReportsPaid()
	{
		Scene scene = Launcher.AtLevelSelect();
		Launcher.Do("tap Cash Shop", "tap Remove Popup Ads");
		// The store answers unpaid by default, so nothing is granted; AnswerPaid makes the next
		// purchase paid, granting 100 shards and NoPopup.
		Assert.Contains("[store] remove_popup: unpaid", Host.Output);
		Assert.False(PlayerPrefs.HasKey("NoPopup"));
		Assert.Equal(0, PlayerPrefs.GetInt("Shard"));

		Billing.Store.AnswerPaid();
		Launcher.Do("tap Remove Popup Ads");
		Assert.Equal(100, PlayerPrefs.GetInt("Shard"));
		Assert.True(PlayerPrefs.HasKey("NoPopup"));
		string screen = Program.Screen();
		Assert.Contains("\"Popup ads removed\"", screen);
		Assert.DoesNotContain("[Remove Popup Ads]", screen);
		Assert.Contains("\"100\"", screen);
	}

	[Fact]
	public void RatingPaysOnce()
	{
		AtMainMenu();
		Launcher.Do("tap Rate");
		Assert.Equal("Rate us and get 50 shards!", Text("Rate Text"));
		Launcher.Do("tap Rate Now", "tap Rate");
		Assert.Equal(50, PlayerPrefs.GetInt("Shard"));
		// A second Rate Now after rating pays nothing more.
		Assert.Equal("You already rate, Continue?", Text("Rate Text"));
		Launcher.Do("tap Rate Now");
		Assert.Equal(50, PlayerPrefs.GetInt("Shard"));
	}

	[Fact]
	public void AnAdPaysShardsUpToTheCap()
	{
		AtMainMenu();
		Launcher.Do("tap Ad For Shards");
		Assert.Contains("[ad] adForShardVideo ad: Finished", Host.Output);
		Assert.Equal("15", Text("Shards"));
		PlayerPrefs.SetInt("Shard", 9990);
		Launcher.Do("tap Ad For Shards");
		// 9990 plus the 15 reward would be 10005, so shards are capped at 9999.
		Assert.Equal(9999, PlayerPrefs.GetInt("Shard"));
	}

	[Fact]
	public void PlayGamesSignsInLateAndOnTheButtons()
	{
		Launcher.Start();
		Launcher.Do("wait 1.9");
		// Automatic sign-in happens between 1.9 s and 2.1 s after launch.
		Assert.False(Social.localUser.authenticated);
		Launcher.Do("wait 0.2");
		Assert.True(Social.localUser.authenticated);

		PlayGamesPlatform.Instance.SignOut();
		Launcher.Do("tap Accept", "wait 1", "tap Login");
		Assert.True(Social.localUser.authenticated);

		PlayGamesPlatform.Instance.SignOut();
		Launcher.Do("tap Achievements");
		Assert.True(Social.localUser.authenticated);
		// After signing in, the achievements and leaderboards screens open within 1.1 s.
		Assert.True(Launcher.WaitFor("[play games] achievements: ", 1.1f));
		Launcher.Do("tap Leaderboards");
		Assert.True(Launcher.WaitFor("[play games] leaderboards: ", 1.1f));
	}

	[Fact]
	public void ActionsAreCountedAndAchievementsSentWhenSignedIn()
	{
		Scene scene = Launcher.Playing(1);
		PlayGamesPlatform.Instance.SignOut();
		Launcher.Do("tap Input Area", "tap Input Area", "tap Input Area", "tap Input Area", "tap Input Area");
		Assert.Equal(5, PlayerPrefs.GetInt("_Statistic_Run_DirectionChange"));
		Assert.True(PlayerPrefs.HasKey("_Statistic_Run_DirectionChange_Done"));
		// Five direction changes mark the achievement done, but while signed out nothing is sent.
		Assert.DoesNotContain("[play games] achievement unlocked: " + GPGSIds.achievement_nimble_cat, Host.Output);

		Launcher.Do("tap Pause", "tap Back To Menu", "tap Yes", "wait 1", "tap Login");
		Assert.DoesNotContain("[play games] achievement unlocked: " + GPGSIds.achievement_nimble_cat, Host.Output);
		Launcher.Do("tap Level Select");
		// Signing in alone does not send it; opening Level Select does.
		Assert.Contains("[play games] achievement unlocked: " + GPGSIds.achievement_nimble_cat, Host.Output);
		Launcher.Do("wait 1", "tap Play", "wait 1");
		// A new run resets the run counter, while the totals carry on: 6 direction changes over 2
		// runs.
		Assert.Equal(0, PlayerPrefs.GetInt("_Statistic_Run_DirectionChange"));
		Launcher.Do("tap Input Area");
		Assert.Equal(1, PlayerPrefs.GetInt("_Statistic_Run_DirectionChange"));
		Assert.Equal(6, PlayerPrefs.GetInt("_Statistic_Total_DirectionChange"));
		Assert.Equal(2, PlayerPrefs.GetInt("_Statistic_Total_TimesPlayed"));
	}
}
