/*
 * Moves its object downward at scrollSpd units per second using a tagged MEC coroutine. Scrolling
 * starts on enable, halts on game start or game end, and restarts on revive. Disable or destroy
 * stops the coroutine and removes the event subscriptions.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class LevelScroller : MonoBehaviour {

    private string scrollTag;

    public float scrollSpd = 1f;

    private void OnDisable() {

        Hide();
    }

    private void OnDestroy() {

        Hide();
    }

    private void OnEnable() {

        if (scrollTag == null) {
            // Built once per instance, so each scroller's Kill and Run calls affect only its own
            // coroutine.
            scrollTag = this.GetHashCode() + "Scroll";
        }

        GameStateManager.OnGameStart += PauseScroll;
        GameStateManager.OnGameEnd += PauseScroll;
        GameStateManager.OnGameRevive += ResumeScroll;

        Timing.KillCoroutines(scrollTag);
        Timing.RunCoroutine(Scroll(), scrollTag);
    }

    private IEnumerator<float> Scroll() {

        while (true) {

            // Timing.DeltaTime keeps the speed independent of frame rate: with scrollSpd 2 and a
            // 0.02 s frame, the object moves 0.04 units.
            transform.Translate(Vector3.down * Timing.DeltaTime * scrollSpd);

            yield return 0f;
        }
    }

    private void PauseScroll() {

        Timing.KillCoroutines(scrollTag);
    }

    private void ResumeScroll() {

        // Killing before running ensures a revive never leaves two scroll coroutines running.
        Timing.KillCoroutines(scrollTag);
        Timing.RunCoroutine(Scroll(), scrollTag);
    }

    private void Hide() {

        Timing.KillCoroutines(scrollTag);

        GameStateManager.OnGameStart -= PauseScroll;
        GameStateManager.OnGameEnd -= PauseScroll;
        GameStateManager.OnGameRevive -= ResumeScroll;
    }
}
