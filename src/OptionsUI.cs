/*
 * Options canvas for music and sound toggles and a two-step data delete, all stored in
 * PlayerPrefs. Every change ends in UpdateUI, which refreshes the labels, puts the delete buttons
 * back to their first step and raises OnOptionsUpdate, also once in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class OptionsUI : MonoBehaviour
{
   Canvas canvas;
   public TMP_Text musicToggleBtn;
   public TMP_Text sfxToggleBtn;
   public GameObject deleteDataBtn;
   public GameObject deleteDataConfirmBtn;
   public GameObject deleteDataCancelBtn;

   public static event Action OnDeleteData;
   public static event Action OnOptionsUpdate;

   void Awake()
   {
      canvas = GetComponent<Canvas>();
      UpdateUI();
   }

   public void Toggle(string key)
   {
      // A missing key counts as 1, shown as ON, so the first toggle stores 0.
      if(key.Equals("Music")) PlayerPrefs.SetInt("Music", PlayerPrefs.GetInt("Music", 1) == 1 ? 0 : 1);
      else if(key.Equals("SFX")) PlayerPrefs.SetInt("SFX", PlayerPrefs.GetInt("SFX", 1) == 1 ? 0 : 1);

      UpdateUI();
   }

   public void DeleteData()
   {
      deleteDataBtn.SetActive(false);
      deleteDataConfirmBtn.SetActive(true);
      deleteDataCancelBtn.SetActive(true);
   }

   public void DeleteDataConfirm(bool confirm)
   {
      if(confirm)
      {
         // After DeleteAll, the UpdateUI below reads default values and shows both toggles as ON.
         PlayerPrefs.DeleteAll();
         Close();
         if(OnDeleteData != null) OnDeleteData();
      }

      // Also runs on cancel, so either answer hides the confirm buttons again.
      UpdateUI();
   }

   public void Open()
   {
      UpdateUI();
      canvas.enabled = true;
   }

   void UpdateUI()
   {
      if(PlayerPrefs.GetInt("Music", 1) == 1) musicToggleBtn.text = "ON";
      else musicToggleBtn.text = "OFF";

      if(PlayerPrefs.GetInt("SFX", 1) == 1) sfxToggleBtn.text = "ON";
      else sfxToggleBtn.text = "OFF";

      deleteDataBtn.SetActive(true);
      deleteDataConfirmBtn.SetActive(false);
      deleteDataCancelBtn.SetActive(false);

      if(OnOptionsUpdate != null) OnOptionsUpdate();
   }

   public void Close()
   {
      canvas.enabled = false;
   }
}
