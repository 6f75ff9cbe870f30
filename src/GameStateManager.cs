/*
 * Switches which menu canvases are shown as play moves between the privacy policy, main menu,
 * level select, in-game and end screens, and broadcasts each switch through static events. On
 * Start it opens the policy screen or the main menu depending on whether the acceptance key exists
 * in PlayerPrefs, then subscribes to data-deletion, pause, zero-lives and revive-ad events from
 * other components. Every method except the pause toggles raises OnSwitchMenu with its target Menu
 * before changing canvases, and some then raise a game lifecycle event.
 */
using UnityEngine;
using System;

public class GameStateManager : MonoBehaviour
{
    public enum Menu
    {
        PrivacyPolicy,
        Start,
        InGame,
        End,
        LevelSelect
    };

    [Header("Menu Canvases")]
    public Canvas privacyPolicy;
    public Canvas start;
    public Canvas inGame;
    public Canvas pause;
    public Canvas end;
    public Canvas levelSelect;

    public static event Action OnGameStart;
    public static event Action OnGameExit;
    public static event Action OnGameEnd;
    public static event Action OnGameRevive;
    public static event Action<Menu> OnSwitchMenu;

    private void Start()
    {
        // Only the key's presence is checked, so the stored value does not matter.
        if (PlayerPrefs.HasKey("AcceptedPolicy"))
        {
            MainMenu();
        }
        else
        {
            PrivacyPolicy();
        }

        // Handlers are attached after the first menu is chosen, and the same handlers are removed
        // in OnDestroy so these events stop calling a destroyed manager.
        OptionsUI.OnDeleteData += PrivacyPolicy;
        TimePauser.OnPause += ShowPause;
        TimePauser.OnUnpause += HidePause;
        PlayerLives.OnZeroLives += EndGame;
        APICaller.OnReviveAd += Revive;
    }

    private void OnDestroy()
    {
        OptionsUI.OnDeleteData -= PrivacyPolicy;
        TimePauser.OnPause -= ShowPause;
        TimePauser.OnUnpause -= HidePause;
        PlayerLives.OnZeroLives -= EndGame;
        APICaller.OnReviveAd -= Revive;
    }

    /// <summary>
    /// Only the start and policy canvases change here; all other canvases keep their current state.
    /// </summary>
    private void PrivacyPolicy()
    {
        if (OnSwitchMenu != null)
        {
            OnSwitchMenu.Invoke(Menu.PrivacyPolicy);
        }
        
        start.enabled = false;
        privacyPolicy.enabled = true;
    }

    public void AcceptPrivacyPolicy()
    {
        // create save and save data
        PlayerPrefs.SetInt("AcceptedPolicy", 0);

        // MainMenu never touches privacyPolicy, so it must be hidden here.
        privacyPolicy.enabled = false;
        MainMenu();
    }

    /// <summary>
    /// OnGameExit fires after the canvases switch, including the first call made from Start.
    /// </summary>
    public void MainMenu()
    {
        if (OnSwitchMenu != null)
        {
            OnSwitchMenu.Invoke(Menu.Start);
        }        

        start.enabled = true;
        levelSelect.enabled = false;
        inGame.enabled = false;
        end.enabled = false;

        // reset things as needed
        if (OnGameExit != null)
            OnGameExit();
    }

    public void InGame()
    {
        if (OnSwitchMenu != null)
        {
            OnSwitchMenu.Invoke(Menu.InGame);
        }

        inGame.enabled = true;
        levelSelect.enabled = false;
        end.enabled = false;

        if (OnGameStart != null)
            OnGameStart();
    }

    private void ShowPause()
    {
        pause.enabled = true;
    }

    private void HidePause()
    {
        pause.enabled = false;
    }

    /// <summary>
    /// Runs when PlayerLives raises OnZeroLives and can also be called directly.
    /// </summary>
    public void EndGame()
    {
        if (OnSwitchMenu != null)
        {
            OnSwitchMenu.Invoke(Menu.End);
        }

        end.enabled = true;
        inGame.enabled = false;

        if (OnGameEnd != null)
            OnGameEnd();
    }

    /// <summary>
    /// Undoes EndGame's canvas swap and raises OnGameRevive rather than OnGameStart.
    /// </summary>
    public void Revive()
    {
        if (OnSwitchMenu != null)
        {
            OnSwitchMenu.Invoke(Menu.InGame);
        }

        inGame.enabled = true;
        end.enabled = false;

        if (OnGameRevive != null)
            OnGameRevive();
    }

    /// <summary>
    /// Unlike the other screens, this raises no lifecycle event.
    /// </summary>
    public void LevelSelect()
    {
        if (OnSwitchMenu != null)
        {
            OnSwitchMenu.Invoke(Menu.LevelSelect);
        }

        levelSelect.enabled = true;
        inGame.enabled = false;
        start.enabled = false;
        end.enabled = false;
    }
}
