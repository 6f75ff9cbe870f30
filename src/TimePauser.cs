/*
 * Controls Time.timeScale. Every game start, end, revive and exit resets it to 1, and PauseToggle
 * switches between 0 and 1, raising OnPause or OnUnpause.
 */
using UnityEngine;

public class TimePauser : MonoBehaviour {

    private void Awake() {

        GameStateManager.OnGameEnd += StartTime;
        GameStateManager.OnGameStart += StartTime;
        GameStateManager.OnGameRevive += StartTime;
        GameStateManager.OnGameExit += StartTime;
    }

    private void OnDestroy() {
        GameStateManager.OnGameEnd -= StartTime;
        GameStateManager.OnGameStart -= StartTime;
        GameStateManager.OnGameRevive -= StartTime;
        GameStateManager.OnGameExit -= StartTime;
    }

    /// <summary>
    /// Resetting on each state change keeps a run from starting, ending or resuming while frozen.
    /// </summary>
    private void StartTime() {

        Time.timeScale = 1;
    }

    public static event System.Action OnPause;
    public static event System.Action OnUnpause;

    public void PauseToggle() {

        // Any positive scale counts as running, so a slowed scale such as 0.5 pauses to 0 and then
        // resumes at 1, not 0.5.
        if (Time.timeScale > 0) {

            Time.timeScale = 0;

            if (OnPause != null) {
                OnPause();
            }

        } else if (Time.timeScale <= 0) {

            Time.timeScale = 1;

            if (OnUnpause != null) {
                OnUnpause();
            }
        }
    }

}
