/*
 * Counts player activity in PlayerPrefs and reports achievements when counts reach their targets.
 * Each StatisticCheckData asset defines an achievement as a type, a category and a target.
 * StatisticsManager turns game events into additions to a Total counter, a Run counter or both.
 * After every write it checks the matching assets and raises OnUnlockOnlineAchievement with the
 * asset's id. Run counters are zeroed at each game start, and a companion _Done key marks an
 * achievement as already reported.
 */
using UnityEngine;

public class StatisticCheckData : ScriptableObject {
	/*
	ex. 
	Direction - Total - Amount of Direction Changes
	Direction - Run - Amount of Direction Changes Per Run
	*/

    public enum StatisticType {
		/// <summary>
		/// Total counters keep growing across sessions. Run counters are set back to zero when a
		/// game starts, for the categories that have a reset.
		/// </summary>
		Total,
		Run
	}

	public enum StatisticCategory {
		DirectionChange,
		ShardCollect,
		StarCount,
        TimesPlayed,
		LevelComplete,
		LevelUnlock,
		PowerUpPurchase,
		Score,
		AvoidObject,
		AvoidStar,
		RewardClaim,
		Revive,
		ReviveShard,
		ReviveAd,
		AdWatch,
		LevelLose
    }

    public string id;
    public StatisticType statisticType = StatisticType.Total;
    public StatisticCategory category = StatisticCategory.DirectionChange;
	/// <summary>
	/// Threshold compared with the stored counter. A target of 0 or less counts as done before
	/// anything is recorded, since a missing counter reads as 0.
	/// </summary>
	public int target;

	/// <summary>
	/// True when the stored counter has reached target or the _Done marker exists. Once marked, an
	/// achievement stays done even after its Run counter resets.
	/// </summary>
	public bool IsDone(string preKey = "") {
		if (PlayerPrefs.GetInt(GetKey(preKey), 0) >= target || PlayerPrefs.HasKey(GetKey(preKey) + "_Done")) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// For a Run Score entry with no prefix this gives _Statistic_Run_Score. SetStatistic writes
    /// the same key, which is how assets and counters meet.
    /// </summary>
    public string GetKey(string preKey = "") {
		return preKey + "_Statistic_" + statisticType.ToString() + "_" + category.ToString();
	}
}

/// <summary>
/// Pairs a statistic type with a category for inspector serialization.
/// </summary>
[System.Serializable]
public class TemporaryStatistic {
	public StatisticCheckData.StatisticType type;
	public StatisticCheckData.StatisticCategory category;
}

public class StatisticsManager : MonoBehaviour {
	/// <summary>
	/// Static instance set in Awake; any later instance replaces it.
	/// </summary>
	public static StatisticsManager i;
	public static event System.Action<string> OnUnlockOnlineAchievement;

	/// <summary>
	/// Achievement assets, checked after each write and on every menu switch.
	/// </summary>
	public StatisticCheckData[] achievementData;

	void Awake() {
		i = this;

		#region Subscribe To Events
		GameStateManager.OnSwitchMenu += CheckOnlineAchievements;

		GameStateManager.OnGameStart += ResetPerRunStatistics;

		InputManager.OnInput += DirectionChangeStatistic;

		Collectible.OnCollect += ShardCollectStatistic;
		// These amount-only reward and purchase events feed the same shard counters as in-game
		// collection.
		RatePopup.OnRateRewardGivenAmount += ShardCollectStatistic;
		DailyRewardsPopup.OnClaimAmount += ShardCollectStatistic;
		APICaller.OnAdForShardAdAmount += ShardCollectStatistic;
		APICaller.OnCashShopPurchaseAmount += ShardCollectStatistic;
		Collectible.OnCollect += StarCountStatistic;

		GameStateManager.OnGameStart += TimesPlayedStatistic;
		EndlessNotifier.OnEndlessStart += LevelCompleteStatistic;
		LevelSelectUI.OnUnlockLevel += LevelUnlockStatistic;
		PowerUpPopup.OnPurchase += PowerUpPurchaseStatistic;

		InGameScore.OnGetScore += ScoreStatistic;
		LevelContentRecycler.OnObstaclePass += AvoidObjectStatistic;
		LevelContentRecycler.OnShootingStarPass += AvoidStarStatistic;
		DailyRewardsPopup.OnClaim += RewardClaimStatistic;
		GameStateManager.OnGameRevive += ReviveStatistic;
		APICaller.OnReviveAd += ReviveAdStatistic;
		APICaller.OnWatchAd += AdWatchStatistic;
		PlayerLives.OnZeroLives += LevelLoseStatistic;
		#endregion
	}

	void OnDestroy() {
		GameStateManager.OnSwitchMenu -= CheckOnlineAchievements;
		GameStateManager.OnGameStart -= ResetPerRunStatistics;
		InputManager.OnInput -= DirectionChangeStatistic;
		Collectible.OnCollect -= ShardCollectStatistic;
		RatePopup.OnRateRewardGivenAmount -= ShardCollectStatistic;
		DailyRewardsPopup.OnClaimAmount -= ShardCollectStatistic;
		APICaller.OnAdForShardAdAmount -= ShardCollectStatistic;
		APICaller.OnCashShopPurchaseAmount -= ShardCollectStatistic;
		Collectible.OnCollect -= StarCountStatistic;
		GameStateManager.OnGameStart -= TimesPlayedStatistic;
		EndlessNotifier.OnEndlessStart -= LevelCompleteStatistic;
		LevelSelectUI.OnUnlockLevel -= LevelUnlockStatistic;
		PowerUpPopup.OnPurchase -= PowerUpPurchaseStatistic;
		InGameScore.OnGetScore -= ScoreStatistic;
		LevelContentRecycler.OnObstaclePass -= AvoidObjectStatistic;
		LevelContentRecycler.OnShootingStarPass -= AvoidStarStatistic;
		DailyRewardsPopup.OnClaim -= RewardClaimStatistic;
		GameStateManager.OnGameRevive -= ReviveStatistic;
		APICaller.OnReviveAd -= ReviveAdStatistic;
		APICaller.OnWatchAd -= AdWatchStatistic;
		PlayerLives.OnZeroLives -= LevelLoseStatistic;
	}

	/// <summary>
	/// Adds value to the stored counter, or with reset writes value itself; both results are
	/// clamped to ±9999999. For example, stored 9999990 plus 20 saves 9999999. It then checks
	/// achievements for this type and category only.
	/// </summary>
	void SetStatistic(StatisticCheckData.StatisticType type, StatisticCheckData.StatisticCategory category, int value = 1, bool reset = false) {
		string key = "_Statistic_" + type.ToString() + "_" + category.ToString();
		int clampedValue = Mathf.Clamp(value, -9999999, 9999999);
		int totalValue = Mathf.Clamp(PlayerPrefs.GetInt(key, 0) + value, -9999999, 9999999);
		PlayerPrefs.SetInt(key, reset ? clampedValue : totalValue);
		UpdateOnlineAchievements(type, category);
	}

	void UpdateOnlineAchievements(StatisticCheckData.StatisticType type, StatisticCheckData.StatisticCategory category) {
		for (int a = 0; a < achievementData.Length; a++) {
			if (achievementData[a].statisticType == type && achievementData[a].category == category) {
				string preKey = string.Empty;
				// The marker check makes each asset fire at most once from here. At target 50, the
				// write that reaches 50 sets the marker and raises the event; the write reaching
				// 51 finds the marker and stays quiet.
				if (!PlayerPrefs.HasKey(achievementData[a].GetKey(preKey) + "_Done") && achievementData[a].IsDone(preKey)) {
					PlayerPrefs.SetInt(achievementData[a].GetKey(preKey) + "_Done", 0);
					if (OnUnlockOnlineAchievement != null) {
						OnUnlockOnlineAchievement(achievementData[a].id);
					}
				}
			}
		}
	}

	/// <summary>
	/// Unlike UpdateOnlineAchievements, this raises the event again for every asset that is done,
	/// including ones already marked, so listeners get a full resend on each menu switch.
	/// </summary>
	void CheckOnlineAchievements(GameStateManager.Menu menu) {
		for (int a = 0; a < achievementData.Length; a++) {
			string preKey = string.Empty;
			if (achievementData[a].IsDone(preKey)) {
				PlayerPrefs.SetInt(achievementData[a].GetKey(preKey) + "_Done", 0);
				if (OnUnlockOnlineAchievement != null) {
					OnUnlockOnlineAchievement(achievementData[a].id);
				}
			}
		}
	}

	/// <summary>
	/// Zeroes the six Run counters; each reset also runs the achievement check for its category.
	/// </summary>
	void ResetPerRunStatistics() {
		ClearDirectionChangePerRun();
		ClearShardCollectPerRun();
		ClearScorePerRun();
		ClearAvoidObjectPerRun();
		ClearAvoidStarPerRun();
		ClearPowerUpPurchasePerRun();
	}

	/// <summary>
	/// Each input counts one change in both the Total and the Run counter.
	/// </summary>
	void DirectionChangeStatistic() {
		DirectionChangeTotal ();
		DirectionChangePerRun ();
	}

	void DirectionChangeTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.DirectionChange);
	}

	void DirectionChangePerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.DirectionChange);
	}

	void ClearDirectionChangePerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.DirectionChange, 0, true);
	}

	/// <summary>
	/// Passes only shard events on, using points as the shard amount; stars go to
	/// StarCountStatistic instead.
	/// </summary>
	void ShardCollectStatistic(Collectible.CollectType type, int amount) {
		if (type != Collectible.CollectType.Shard) {
			return;
		}

		ShardCollectStatistic(amount);
	}

	/// <summary>
	/// Shared path for shard amounts from collection, rewards, ads and purchases. One call adds the
	/// same amount to Total and to Run.
	/// </summary>
	void ShardCollectStatistic(int amount) {
		ShardCollectTotal (amount);
		ShardCollectPerRun (amount);
	}

	void ShardCollectTotal(int amount) {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.ShardCollect, amount);
	}

	void ShardCollectPerRun(int amount) {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.ShardCollect, amount);
	}

	void ClearShardCollectPerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.ShardCollect, 0, true);
	}

	/// <summary>
	/// Stars count only toward Total, using the collectible's points as the amount, so a star worth
	/// 0 points adds nothing.
	/// </summary>
	void StarCountStatistic(Collectible.CollectType type, int amount) {
		if (type != Collectible.CollectType.Star) {
			return;
		}

		StarCountTotal(amount);
	}

	void StarCountTotal(int amount) {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.StarCount, amount);
	}

	void TimesPlayedStatistic() {
		TimesPlayedTotal ();
	}

	void TimesPlayedTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.TimesPlayed);
	}

	void LevelCompleteStatistic() {
		LevelCompleteTotal ();
	}

	void LevelCompleteTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.LevelComplete);
	}

	/// <summary>
	/// Counts one unlock per event.
	/// </summary>
	void LevelUnlockStatistic(bool a) {
		LevelUnlockTotal();
	}

	void LevelUnlockTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.LevelUnlock);
	}

	void PowerUpPurchaseStatistic() {
		PowerUpPurchaseTotal ();
		PowerUpPurchasePerRun ();
	}

	void PowerUpPurchaseTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.PowerUpPurchase);
	}

	void PowerUpPurchasePerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.PowerUpPurchase);
	}

	void ClearPowerUpPurchasePerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.PowerUpPurchase, 0, true);
	}

	void RewardClaimStatistic() {
		RewardClaimTotal ();
	}

	void RewardClaimTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.RewardClaim);
	}

	void ReviveStatistic() {
		ReviveTotal ();
	}

	void ReviveTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.Revive);
	}

	/// <summary>
	/// Public and not subscribed in Awake, so shard revives are counted only when other code calls
	/// this.
	/// </summary>
	public void ReviveShardStatistic() {
		ReviveShardTotal ();
	}

	void ReviveShardTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.ReviveShard);
	}

	void ReviveAdStatistic() {
		ReviveAdTotal ();
	}

	void ReviveAdTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.ReviveAd);
	}

	void AdWatchStatistic() {
		AdWatchTotal ();
	}

	void AdWatchTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.AdWatch);
	}

	/// <summary>
	/// Score adds the reported amount to both counters, rather than counting one per event.
	/// </summary>
	void ScoreStatistic(int amount) {
		ScoreTotal(amount);
		ScorePerRun(amount);
	}

	void ScoreTotal(int amount) {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.Score, amount);
	}

	void ScorePerRun(int amount) {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.Score, amount);
	}

	void ClearScorePerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.Score, 0, true);
	}

	/// <summary>
	/// Each obstacle passed adds one to Total and to Run.
	/// </summary>
	void AvoidObjectStatistic() {
		AvoidObjectTotal ();
		AvoidObjectPerRun ();
	}

	void AvoidObjectTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.AvoidObject);
	}

	void AvoidObjectPerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.AvoidObject);
	}

	void ClearAvoidObjectPerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.AvoidObject, 0, true);
	}

	void AvoidStarStatistic() {
		AvoidStarTotal ();
		AvoidStarPerRun ();
	}

	void AvoidStarTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.AvoidStar);
	}

	void AvoidStarPerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.AvoidStar);
	}

	void ClearAvoidStarPerRun() {
		SetStatistic(StatisticCheckData.StatisticType.Run, StatisticCheckData.StatisticCategory.AvoidStar, 0, true);
	}

	/// <summary>
	/// Counts one loss each time lives reach zero.
	/// </summary>
	void LevelLoseStatistic() {
		LevelLoseTotal ();
	}

	void LevelLoseTotal() {
		SetStatistic(StatisticCheckData.StatisticType.Total, StatisticCheckData.StatisticCategory.LevelLose);
	}
}
