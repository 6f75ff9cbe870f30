/*
 * Switches the player's collider around game events: on at start, off at end or exit, back on
 * delayTime seconds after a revive, and off for delayTime seconds after each lost life. Each
 * handler kills both tagged coroutines before acting, so only the latest request decides the final
 * state. Subscriptions last from OnEnable to OnDisable, and Close also runs on destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class PlayerCollider : MonoBehaviour
{
    Collider2D col;

    string delayShowTag;
    string temporaryHideTag;

    public float delayTime = 1.5f;

    void OnDisable()
    {
        Close();
    }

    void OnDestroy()
    {
        Close();
    }

    void OnEnable()
    {
        // The tags are built once and kept across re-enables, so Close kills the right coroutines.
        if (delayShowTag == null)
            delayShowTag = this.GetHashCode() + "DelayShow";
        if (temporaryHideTag == null)
            temporaryHideTag = this.GetHashCode() + "TemporaryHide";

        col = GetComponent<Collider2D>();

        GameStateManager.OnGameStart += Show;
        GameStateManager.OnGameEnd += Hide;
        GameStateManager.OnGameExit += Hide;
        GameStateManager.OnGameRevive += DelayShow;
        PlayerLives.OnLoseLife += TemporaryHide;
    }

    void Hide()
    {
        // Killing pending coroutines stops a queued Show from turning the collider back on after
        // the game ended.
        Timing.KillCoroutines(delayShowTag);
        Timing.KillCoroutines(temporaryHideTag);

        col.enabled = false;
    }

    void TemporaryHide()
    {
        Timing.KillCoroutines(delayShowTag);
        Timing.KillCoroutines(temporaryHideTag);

        Timing.RunCoroutine(_TemporaryHide(), temporaryHideTag);
    }

    IEnumerator<float> _TemporaryHide()
    {
        col.enabled = false;
        yield return Timing.WaitForSeconds(delayTime);
        Show();
    }

    void Show()
    {
        col.enabled = true;
    }

    void DelayShow()
    {
        Timing.KillCoroutines(delayShowTag);
        Timing.KillCoroutines(temporaryHideTag);

        Timing.RunCoroutine(_DelayShow(), delayShowTag);
    }

    IEnumerator<float> _DelayShow()
    {
        yield return Timing.WaitForSeconds(delayTime);
        Show();
    }

    void Close()
    {
        Timing.KillCoroutines(delayShowTag);
        Timing.KillCoroutines(temporaryHideTag);

        GameStateManager.OnGameStart -= Show;
        GameStateManager.OnGameEnd -= Hide;
        GameStateManager.OnGameExit -= Hide;
        GameStateManager.OnGameRevive -= DelayShow;
        PlayerLives.OnLoseLife -= TemporaryHide;
    }
}
