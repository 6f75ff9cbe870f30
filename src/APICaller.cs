/*
 * Connects the game to Unity Ads and Google Play Games. It listens to static events from other
 * managers, shows ads, reports achievements and leaderboard scores, and grants shards stored in
 * PlayerPrefs. Awake subscribes the handlers and starts a delayed sign-in, and OnDestroy removes
 * the same handlers. PlayAd picks the placement and the result callback, and those callbacks raise
 * this class's static events. Shard totals from rewarded ads and cash shop purchases are clamped
 * to 0..9999.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

[Serializable]
public class CashShopMenuItem
{
	public string key;
	public int shardReward;
	public bool removePopup;
}

public class APICaller : MonoBehaviour
{
	public static event Action OnRate;
	public static event Action OnWatchAd;
	public static event Action OnReviveAd;

	public static event Action OnAdForShardAd;
	public static event Action<int> OnAdForShardAdAmount;

	public static event Action OnCashShopPurchase;
	public static event Action<int> OnCashShopPurchaseAmount;



	[Header("Cash Shop Items")]
	public CashShopMenuItem[] cashShopMenu;
	/// <summary>
	/// Counts game ends since the last popup: calls at values 0 to 4 only increment, and the call
	/// at 5 resets to 0 and shows the ad, so one popup every sixth game end.
	/// </summary>
	private int PlayAdsInt = 0;

	[Header("Specific Achievements")]
	public string firstAppOpenID = string.Empty;

	public int adForShardAmount = 15;

	private void Awake()
	{
		StatisticsManager.OnUnlockOnlineAchievement += UnlockOnlineAchievement;
		GameStateManager.OnGameEnd += PopupAd;
		AppOpenTracker.OnFirstAppOpen += FirstAppOpenAchievement;
		InGameScore.OnNewHighscoreName += UpdateOnlineLeaderboards;

		InAppsManagerK.OnPurchaseProcessDone += CashShopPurchase;

		// An existing FirstAppOpen key re-reports the achievement on each launch, but it reaches
		// Social only if the user is already authenticated at this point.
		if (PlayerPrefs.HasKey("FirstAppOpen"))
			FirstAppOpenAchievement();

		StartCoroutine(DelaySignIn());
	}

	private void OnDestroy()
	{
		StatisticsManager.OnUnlockOnlineAchievement -= UnlockOnlineAchievement;
		GameStateManager.OnGameEnd -= PopupAd;
		AppOpenTracker.OnFirstAppOpen -= FirstAppOpenAchievement;
		InGameScore.OnNewHighscoreName -= UpdateOnlineLeaderboards;
		InAppsManagerK.OnPurchaseProcessDone -= CashShopPurchase;
	}

	IEnumerator DelaySignIn()
	{
		Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
		PlayGamesPlatform.Activate();
		// Ads are initialised and the player signed out first, then after two seconds the platform
		// is activated again before authenticating.
		PlayGamesPlatform.Instance.SignOut();

		yield return new WaitForSeconds(2f);
		PlayGamesPlatform.Activate();
		GooglePlayLogin();
	}

	private void GooglePlayLogin()
	{
		// The current state is logged first, then again from the Authenticate callback, so the
		// status can be logged twice.
		OnConnectionResponse(PlayGamesPlatform.Instance.localUser.authenticated);
		Social.localUser.Authenticate((bool success) =>
		{
			OnConnectionResponse(success);
		});
	}

	private void OnConnectionResponse(bool authenticated)
	{
		if (authenticated)
			Debug.Log("Connected");
		else
			Debug.Log("Not Connected");
	}

	#region Open GooglePlay_Service
	public void ShowLeaderboards()
	{
		StartCoroutine(LeaderboardsDelay());
	}

	IEnumerator LeaderboardsDelay()
	{
		// When not signed in, login starts and the UI opens after a fixed one-second wait, not
		// after the Authenticate callback.
		if (!Social.localUser.authenticated)
		{
			PlayGamesPlatform.Activate();
			GooglePlayLogin();
		}

		yield return new WaitForSeconds(1f);
		Social.ShowLeaderboardUI();
	}

	public void ShowAchievements()
	{
		StartCoroutine(AchievementsDelay());
	}

	IEnumerator AchievementsDelay()
	{
		if (!Social.localUser.authenticated)
		{
			PlayGamesPlatform.Activate();
			GooglePlayLogin();
		}

		yield return new WaitForSeconds(1f);
		Social.ShowAchievementsUI();
	}

	public void Login()
	{
		GooglePlayLogin();
	}
	#endregion

	public void Rate()
	{
		if (OnRate != null)
			OnRate();
	}

	/// <summary>
	/// "Revive" and "AdForShard" select rewarded placements; any other string, such as "popup",
	/// falls through to the popup placement.
	/// </summary>
	public void PlayAd(string adType)
	{
		string placementID = string.Empty;
		ShowOptions showOptions = new ShowOptions();

		if (adType.Equals("Revive"))
		{
			placementID = "rewardedVideo";
			showOptions.resultCallback = ReviveAds;
		}
		else if (adType.Equals("AdForShard"))
		{
			placementID = "adForShardVideo";
			showOptions.resultCallback = AdForShardAds;
		}
		else
		{
			placementID = "popupVideo";
			showOptions.resultCallback = PopupAds;
		}

		Advertisement.Show(placementID, showOptions);

		// Fires as soon as Show is requested, before any result arrives.
		if (OnWatchAd != null)
			OnWatchAd();
	}

	private void PopupAd()
	{
		// Only the key's existence matters, so the 0 written by CashShopPurchase still disables
		// popups.
		if (PlayerPrefs.HasKey("NoPopup"))
			return;

		if (PlayAdsInt < 5)
		{
			PlayAdsInt++;
			return;
		}
		else
		{
			PlayAdsInt = 0;
		}

		PlayAd("popup");
	}

	public void ReviveAd()
	{
		PlayAd("Revive");
	}

	private void ReviveAds(ShowResult obj)
	{
		switch (obj)
		{
			case ShowResult.Failed:
				break;

			case ShowResult.Skipped:
				break;

			// The revive is granted only when the ad finishes; failed or skipped results do
			// nothing.
			case ShowResult.Finished:
				if (OnReviveAd != null)
					OnReviveAd();

				break;
		}
	}

	private void PopupAds(ShowResult obj)
	{
		switch (obj)
		{
			case ShowResult.Failed:
				break;

			case ShowResult.Skipped:
				break;

			case ShowResult.Finished:
				break;
		}
	}

	public void AdForShardAd()
	{
		PlayAd("AdForShard");
	}

	private void AdForShardAds(ShowResult obj)
	{
		switch (obj)
		{
			case ShowResult.Failed:
				break;

			case ShowResult.Skipped:
				break;

			case ShowResult.Finished:
				// For example, 9990 shards plus the default 15 gives 10005, which is clamped to
				// 9999.
				PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0) + adForShardAmount, 0, 9999));

				if (OnAdForShardAd != null)
					OnAdForShardAd();

				if (OnAdForShardAdAmount != null)
					OnAdForShardAdAmount(adForShardAmount);

				break;
		}
	}

	#region Achievements
	private void FirstAppOpenAchievement()
	{
		UnlockOnlineAchievement(firstAppOpenID);
	}

	#endregion

	private void UnlockOnlineAchievement(string achievementID)
	{
		if (Social.localUser.authenticated)
		{
			// Progress 100 marks the achievement fully unlocked; the callback logs whether or not
			// it succeeded.
			Social.ReportProgress(achievementID, 100.0f, (bool success) =>
			{
				Debug.Log("Achievement Unlocks");
			});
		}
	}

	private void UpdateOnlineLeaderboards(string levelName)
	{
		if (Social.localUser.authenticated)
		{
			// Reads "<levelName>_HighScore", as InGameScore saves it, and posts it to the current
			// level's leaderboard.
			Social.ReportScore(PlayerPrefs.GetInt(levelName + "_HighScore"), LevelSpawner.i.curLevelInfo.id, (bool success) =>
			{
				Debug.Log("Leaderboards Updated");
			});
		}
	}

	private void CashShopPurchase(string key)
	{
		for (int i = 0; i < cashShopMenu.Length; i++)
		{
			// The first menu item with a matching key is applied and the loop stops; an unknown
			// key grants nothing and raises no events.
			if (key.Equals(cashShopMenu[i].key))
			{
				PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0) + cashShopMenu[i].shardReward, 0, 9999));

				if (cashShopMenu[i].removePopup)
					PlayerPrefs.SetInt("NoPopup", 0);

				if (OnCashShopPurchase != null)
					OnCashShopPurchase();

				if (OnCashShopPurchaseAmount != null)
					OnCashShopPurchaseAmount(cashShopMenu[i].shardReward);

				break;
			}
		}
	}
}
