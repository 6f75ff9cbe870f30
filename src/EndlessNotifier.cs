/*
 * Fades in a text notice the first time a LevelEndTrigger is hit during a run, holds it for 2.5
 * seconds, then fades it out. It also raises events announcing endless mode, one of them carrying
 * the current level's name. The notified flag limits this to once until a game start or exit calls
 * Close, which also stops any fade and hides the text instantly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MEC;

public class EndlessNotifier : MonoBehaviour
{
    TMP_Text tut;
    bool notified = false;

    string fadeTag;
    float fadeSpd = 0.6f;

    public static event System.Action OnEndlessStart;
    public static event Action<string> OnLevelToEndless;

    void Awake()
    {
        fadeTag = GetHashCode() + "Fade";

        tut = GetComponent<TMP_Text>();
        tut.color = new Color(1, 1, 1, 0);

        LevelEndTrigger.OnLevelEndTriggerHit += Show;

        GameStateManager.OnGameStart += Close;
        GameStateManager.OnGameExit += Close;
    }

    void OnDestroy()
    {
        LevelEndTrigger.OnLevelEndTriggerHit -= Show;
        GameStateManager.OnGameStart -= Close;
        GameStateManager.OnGameExit -= Close;
    }

    void Show()
    {
        if (notified)
            return;

        notified = true;

        Timing.KillCoroutines(fadeTag);
        Timing.RunCoroutine(_Show(), fadeTag);

        OnEndlessStart?.Invoke();
        OnLevelToEndless?.Invoke(LevelSpawner.i.curLevelInfo.name);
    }

    IEnumerator<float> _Show()
    {
        while(tut.color.a < 1)
        {
            // Alpha rises by fadeSpd per second, so fading from 0 to 1 takes about 1/0.6 ≈ 1.7
            // seconds; _Hide uses the same rate.
            tut.color = new Color(tut.color.r, tut.color.g, tut.color.b, tut.color.a + Timing.DeltaTime * fadeSpd);
            yield return 0;
        }

        yield return Timing.WaitForSeconds(2.5f);

        // The fade-out runs under the same tag, so Close or a later Show can kill it as well.
        Timing.RunCoroutine(_Hide(), fadeTag);
    }

    void Hide()
    {
        Timing.KillCoroutines(fadeTag);
        Timing.RunCoroutine(_Hide(true), fadeTag);
    }

    IEnumerator<float> _Hide(bool instant = false)
    {
        if(instant)
            tut.color = new Color(tut.color.r, tut.color.g, tut.color.b, 0);

        while (tut.color.a > 0)
        {
            tut.color = new Color(tut.color.r, tut.color.g, tut.color.b, tut.color.a - Timing.DeltaTime * fadeSpd);
            yield return 0;
        }
    }

    void Close()
    {
        notified = false;
        Timing.KillCoroutines(fadeTag);
        tut.color = new Color(1, 1, 1, 0);
    }
}
