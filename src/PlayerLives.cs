/*
 * Counts the player's lives per run. Start and revive reset the count to lives, plus one with the
 * Life Support key, and each player hit or bomb explosion removes one, raising the loss, last-life
 * and zero-lives events.
 */
using UnityEngine;

public class PlayerLives : MonoBehaviour
{
    int curLives;

    public int lives = 3;

    public static event System.Action OnLoseLife;
    public static event System.Action OnLastLife;
    public static event System.Action OnZeroLives;

    void Awake()
    {
        GameStateManager.OnGameStart += Initialize;
        GameStateManager.OnGameRevive += Initialize;

        CollideDamager.OnPlayerHit += DepleteLife;
        BombExplosion.OnExplode += DepleteLife;
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStart -= Initialize;
        GameStateManager.OnGameRevive -= Initialize;
        CollideDamager.OnPlayerHit -= DepleteLife;
        BombExplosion.OnExplode -= DepleteLife;
    }

    void Initialize()
    {
        curLives = lives;

        if (PlayerPrefs.HasKey("PowerUp_Life Support"))
            curLives++;
    }

    void DepleteLife()
    {
        SetLife(-1);
    }

    void SetLife(int value)
    {
        // The upper clamp uses lives, so after a hit the bonus life is gone from the count: with
        // lives at 3 plus the bonus, 4 minus 1 gives 3.
        curLives = Mathf.Clamp(curLives + value, 0, lives);

        OnLoseLife?.Invoke();

        if (curLives <= 0)
            OnZeroLives?.Invoke();
        else if (curLives == 1)
            OnLastLife?.Invoke();
    }
}
