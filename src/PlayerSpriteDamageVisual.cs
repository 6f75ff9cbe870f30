/*
 * Swaps the player's headgear and body sprites to a more damaged state on each lost life and
 * blinks the headgear and extra sprites four times. The state resets to the first sprite on
 * enable, game start and revive. With the Life Support key the state starts at -1, so the first
 * hit still shows state 0 and damage only appears from the second hit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MEC;

public class PlayerSpriteDamageVisual : MonoBehaviour
{
    public SpriteRenderer headgear;
    public SpriteRenderer body;
    int curState = 0;

    public Sprite[] headgearState;
    public Sprite[] bodyState;

    public SpriteRenderer[] blinkSprites;

    string blinkTag;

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
        blinkTag = this.GetHashCode() + "Blink";
        ResetState();

        GameStateManager.OnGameStart += ResetState;
        PlayerLives.OnLoseLife += UpdateSprites;
        GameStateManager.OnGameRevive += ResetState;
    }

    void Close()
    {
        GameStateManager.OnGameStart -= ResetState;
        PlayerLives.OnLoseLife -= UpdateSprites;
        GameStateManager.OnGameRevive -= ResetState;
    }

    void ResetState()
    {
        Timing.KillCoroutines(blinkTag);

        if (PlayerPrefs.HasKey("PowerUp_Life Support"))
            curState = -1;
        else
            curState = 0;

        headgear.sprite = headgearState[0];
        body.sprite = bodyState[0];
        headgear.color = Color.white;
        for (int i = 0; i < blinkSprites.Length; i++)
            blinkSprites[i].color = Color.white;
    }

    void UpdateSprites()
    {
        // Killing the running blink first means a hit during a blink restarts it instead of
        // running two at once.
        Timing.KillCoroutines(blinkTag);

        curState++;

        // Clamping keeps both the -1 start and states past the end of the array at valid indices;
        // with three sprites, the fourth hit stays at index 2.
        headgear.sprite = headgearState[Mathf.Clamp(curState, 0, headgearState.Length - 1)];
        body.sprite = bodyState[Mathf.Clamp(curState, 0, bodyState.Length - 1)];
        headgear.color = Color.white;
        for(int i=0;i<blinkSprites.Length;i++)
            blinkSprites[i].color = Color.white;

        Timing.RunCoroutine(Blink(), blinkTag);
    }

    /// <summary>
    /// Each blink dims to 35% alpha for 0.1 seconds, then restores for 0.15 seconds, so four blinks
    /// take one second.
    /// </summary>
    IEnumerator<float> Blink()
    {
        int blinkTimes = 4;
        int curBlink = 0;

        while (curBlink < blinkTimes)
        {
            headgear.color = new Color(1, 1, 1, 0.35f);
            for (int i = 0; i < blinkSprites.Length; i++)
                blinkSprites[i].color = new Color(1, 1, 1, 0.35f);
            yield return Timing.WaitForSeconds(0.1f);
            headgear.color = Color.white;
            for (int i = 0; i < blinkSprites.Length; i++)
                blinkSprites[i].color = Color.white;
            curBlink++;
            yield return Timing.WaitForSeconds(0.15f);
        }

        headgear.color = Color.white;
        for (int i = 0; i < blinkSprites.Length; i++)
            blinkSprites[i].color = Color.white;
    }
}
