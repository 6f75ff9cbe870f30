/*
 * Shows the saved shard total and keeps it in step with the events that change it. Collecting a
 * shard adds one to "Shard" and pops the icon, DepleteShard subtracts, and both clamp to 0 to
 * 9999. Other sources only trigger a redraw from prefs, with the menu switch skipping the in-game
 * menu, and data deletion hides the counter until the next redraw.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using MEC;

public class ShardCounterUI : MonoBehaviour
{
   public Image shardImg;
   public TMP_Text shardCount;
   Vector3 shardImgOrigScale;
   string shardScaleTag;

   void Awake()
   {
      shardScaleTag = this.GetHashCode() + "ShardScale";
      shardImgOrigScale = shardImg.transform.localScale;
      HideCounter();
      GameStateManager.OnSwitchMenu += UpdateCounter;
      Collectible.OnCollect += GetShard;
      RatePopup.OnRateRewardGiven += UpdateCounter;
      DailyRewardsPopup.OnClaim += UpdateCounter;
      PowerUpPopup.OnPurchase += UpdateCounter;
      APICaller.OnAdForShardAd += UpdateCounter;
      APICaller.OnCashShopPurchase += UpdateCounter;
      OptionsUI.OnDeleteData += HideCounter;
      LevelSelectUI.OnUnlockLevel += UpdateCounter;
   }

   void OnDestroy()
   {
      GameStateManager.OnSwitchMenu -= UpdateCounter;
      Collectible.OnCollect -= GetShard;
      RatePopup.OnRateRewardGiven -= UpdateCounter;
      DailyRewardsPopup.OnClaim -= UpdateCounter;
      PowerUpPopup.OnPurchase -= UpdateCounter;
      APICaller.OnAdForShardAd -= UpdateCounter;
      APICaller.OnCashShopPurchase -= UpdateCounter;
      OptionsUI.OnDeleteData -= HideCounter;
      LevelSelectUI.OnUnlockLevel -= UpdateCounter;
   }

   void HideCounter()
   {
      shardImg.enabled = false;
      shardCount.text = string.Empty;
   }

   void GetShard(Collectible.CollectType type, int points)
   {
      if(type != Collectible.CollectType.Shard) return;

      // points is ignored, so every shard collected adds exactly one.
      PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0) + 1, 0, 9999));
      shardCount.text = Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0), 0, 9999).ToString();

      Timing.KillCoroutines(shardScaleTag);
      Timing.RunCoroutine(ShardScale(), shardScaleTag);
   }

   public void DepleteShard(int amount)
   {
      PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0) - amount, 0, 9999));
      shardCount.text = Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0), 0, 9999).ToString();

      Timing.KillCoroutines(shardScaleTag);
      Timing.RunCoroutine(ShardScale(), shardScaleTag);
   }

   IEnumerator<float> ShardScale()
   {
      // Starting each pop from the stored scale keeps a pop cut off by the tag kill from leaving
      // the icon enlarged.
      shardImg.transform.localScale = shardImgOrigScale;
      // The scale animation runs under the same tag, so killing the tag stops it along with this
      // coroutine.
      yield return Timing.WaitUntilDone(Timing.RunCoroutine(Auto.ScaleFrom(shardImg.transform, shardImgOrigScale * 1.5f, 0.2f, shardScaleTag), shardScaleTag));
      shardImg.transform.localScale = shardImgOrigScale;
   }

   void UpdateCounter(GameStateManager.Menu menu)
   {
      if(menu != GameStateManager.Menu.InGame) UpdateCounter();
   }

   /// <summary>
   /// Matches the bool signature of OnUnlockLevel; the flag is not used.
   /// </summary>
   void UpdateCounter(bool isFirstLevel)
   {
      UpdateCounter();
   }

   void UpdateCounter()
   {
      shardImg.enabled = true;
      // The total is read from prefs each time, so any code that writes "Shard" shows up at the
      // next redraw.
      shardCount.text = Mathf.Clamp(PlayerPrefs.GetInt("Shard", 0), 0, 9999).ToString();
   }
}
