/*
 * Shows a rate prompt once, on the first game exit after a level end has been hit, unless the
 * player was already prompted or has rated. A rating callback grants a one-time shard reward,
 * guarded by the "Rated" key.
 */
using System;
using UnityEngine;
using TMPro;

public class RatePopup : MonoBehaviour
{
   Canvas rateCanvas;
   public TMP_Text rateDialogue;
   [TextArea]
   public string rateText;
   public int rateShardReward = 50;

   public static event Action OnRateRewardGiven;
   public static event Action<int> OnRateRewardGivenAmount;

   void Awake()
   {
      rateCanvas = GetComponent<Canvas>();
      if(!PlayerPrefs.HasKey("FirstRatePrompt") && !PlayerPrefs.HasKey("Rated"))
         LevelEndTrigger.OnLevelEndTriggerHit += GetFirstLevelComplete;

      APICaller.OnRate += ApplyRateReward;
   }

   void OnDestroy()
   {
      LevelEndTrigger.OnLevelEndTriggerHit -= GetFirstLevelComplete;
      APICaller.OnRate -= ApplyRateReward;
      GameStateManager.OnGameExit -= Open;
   }

   void GetFirstLevelComplete()
   {
      // Removing before adding keeps Open hooked only once when the level end is hit more than
      // once.
      GameStateManager.OnGameExit -= Open;
      GameStateManager.OnGameExit += Open;
   }

   public void Open()
   {
      // Storing the key and unhooking both events keeps the prompt from arming again, now or on
      // later launches.
      PlayerPrefs.SetInt("FirstRatePrompt", 0);
      LevelEndTrigger.OnLevelEndTriggerHit -= GetFirstLevelComplete;
      GameStateManager.OnGameExit -= Open;

      if(PlayerPrefs.HasKey("Rated")) rateDialogue.text = "You already rate, Continue?";
      else rateDialogue.text = rateText.Replace("%", rateShardReward.ToString("0"));

      rateCanvas.enabled = true;
   }

   public void Close()
   {
      rateCanvas.enabled = false;
   }

   void ApplyRateReward()
   {
      if(PlayerPrefs.HasKey("Rated")) return;

      PlayerPrefs.SetInt("Rated", 0);
      // Shards are capped at 9999: 9980 plus 50 stores 9999.
      PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0) + rateShardReward, 0, 9999));
      if(OnRateRewardGiven != null) OnRateRewardGiven();
      if(OnRateRewardGivenAmount != null) OnRateRewardGivenAmount(rateShardReward);
   }
}
