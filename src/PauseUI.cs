/*
 * Switches the pause panel between its closed state, the pause menu and a back-to-menu
 * confirmation, driven by pause, unpause and game-exit events. Each state sets every element, so
 * the panel looks the same whatever state came before.
 */
using UnityEngine;

public class PauseUI : MonoBehaviour
{
   public GameObject pauseTitle;
   public GameObject resumeBtn;
   public GameObject backToMenuBtn;
   public GameObject backToMenuTitle;
   public GameObject menuYesBtn;
   public GameObject menuNoBtn;
   public GameObject pauseBox;

   void Awake()
   {
      // Hiding before subscribing makes the panel start closed.
      Hide();
      GameStateManager.OnGameExit += Hide;
      TimePauser.OnPause += Show;
      TimePauser.OnUnpause += Hide;
   }

   void OnDestroy()
   {
      GameStateManager.OnGameExit -= Hide;
      TimePauser.OnPause -= Show;
      TimePauser.OnUnpause -= Hide;
   }

   public void Show()
   {
      pauseBox.SetActive(true);
      pauseTitle.SetActive(true);
      resumeBtn.SetActive(true);
      backToMenuBtn.SetActive(true);

      backToMenuTitle.SetActive(false);
      menuYesBtn.SetActive(false);
      menuNoBtn.SetActive(false);
   }

   /// <summary>
   /// Swaps the pause menu for the yes and no confirmation without closing the panel.
   /// </summary>
   public void BackToMenu()
   {
      backToMenuTitle.SetActive(true);
      menuYesBtn.SetActive(true);
      menuNoBtn.SetActive(true);

      pauseTitle.SetActive(false);
      resumeBtn.SetActive(false);
      backToMenuBtn.SetActive(false);
   }

   void Hide()
   {
      pauseBox.SetActive(false); 

      backToMenuTitle.SetActive(false);
      menuYesBtn.SetActive(false);
      menuNoBtn.SetActive(false);

      pauseTitle.SetActive(false);
      resumeBtn.SetActive(false);
      backToMenuBtn.SetActive(false);
   }
}
