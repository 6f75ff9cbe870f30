/*
 * Popup for buying power-ups with shards, where a power-up counts as bought while its "PowerUp_"
 * key exists. Select, Open and Purchase each end in UpdateUI, which highlights the chosen button,
 * fills the text, sets the buy or done button and enables the canvas. Every bought key is deleted
 * in Awake and on game exit or end, so purchases last for one run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class PowerUp
{
   public string name;
   [TextArea]
   public string description;
   public int price;
}

public class PowerUpPopup : MonoBehaviour
{
   Canvas canvas;
   public PowerUp[] powerUps;
   public GameObject[] powerUpBtn;
   [Space(10)]
   public TMP_Text powerUpName;
   public TMP_Text powerUpDesc;
   public TMP_Text powerUpPrice;
   public Button purchaseBtn;
   public GameObject donePurchaseBtn;
   /// <summary>
   /// Index into both powerUps and powerUpBtn, so the two arrays must line up; Open resets it to 1.
   /// </summary>
   int curPowerUp = 1;

   public static event Action OnPurchase;

   void Awake()
   {
      canvas = GetComponent<Canvas>();
      ResetPowerUps();
      GameStateManager.OnGameExit += ResetPowerUps;
      GameStateManager.OnGameEnd += ResetPowerUps;
   }

   void OnDestroy()
   {
      GameStateManager.OnGameExit -= ResetPowerUps;
      GameStateManager.OnGameEnd -= ResetPowerUps;
   }

   public void Select(int index)
   {
      curPowerUp = index;
      UpdateUI();
   }

   public void Purchase()
   {
      PlayerPrefs.SetInt("PowerUp_" + powerUps[curPowerUp].name, 0);
      // The price doubles as the default, so a missing "Shard" key gives 0, and the result is
      // clamped to 0 to 9999.
      PlayerPrefs.SetInt("Shard", Mathf.Clamp(PlayerPrefs.GetInt("Shard", powerUps[curPowerUp].price) - powerUps[curPowerUp].price, 0, 9999));
      if(OnPurchase != null) OnPurchase();
      UpdateUI();
   }

   public void Open()
   {
      curPowerUp = 1;
      UpdateUI();
   }

   void UpdateUI()
   {
      for(int i = 0; i < powerUpBtn.Length; i++)
      {
         if(curPowerUp == i) powerUpBtn[i].transform.localScale = Vector3.one * 1.5f;
         else powerUpBtn[i].transform.localScale = Vector3.one;
      }

      powerUpName.text = powerUps[curPowerUp].name;
      powerUpDesc.text = powerUps[curPowerUp].description;
      powerUpPrice.text = powerUps[curPowerUp].price.ToString();

      if(PlayerPrefs.HasKey("PowerUp_" + powerUps[curPowerUp].name)) donePurchaseBtn.SetActive(true);
      else
      {
         donePurchaseBtn.SetActive(false);
         // Buying is allowed when shards equal the price: 50 shards buy a power-up priced 50.
         if(powerUps[curPowerUp].price <= PlayerPrefs.GetInt("Shard", 0))
         {
            purchaseBtn.interactable = true;
            purchaseBtn.image.color = new Color(1f, 1f, 1f, 1f);
         }
         else
         {
            purchaseBtn.interactable = false;
            purchaseBtn.image.color = new Color(1f, 1f, 1f, 0.3f);
         }
      }

      canvas.enabled = true;
   }

   public void Close()
   {
      canvas.enabled = false;
   }

   //Always reset every powerup prefs when game exits
   void ResetPowerUps()
   {
      for(int i = 0; i < powerUps.Length; i++)
         PlayerPrefs.DeleteKey("PowerUp_" + powerUps[i].name);
   }
}
