/*
 * Shows the life support sprite while the Life Support power-up key exists, hides it on the first
 * lost life, and checks the key again after each revive.
 */
using UnityEngine;

public class PlayerLifeSupport : MonoBehaviour
{
    //show additional life support sprite if we have the powerup

    SpriteRenderer spriteRend;

    void OnDisable()
    {
        PlayerLives.OnLoseLife -= Hide;
        GameStateManager.OnGameRevive -= UpdateSprite;
    }

    void OnDestroy()
    {
        PlayerLives.OnLoseLife -= Hide;
        GameStateManager.OnGameRevive -= UpdateSprite;
    }

    void OnEnable()
    {
        spriteRend = GetComponent<SpriteRenderer>();

        UpdateSprite();

        PlayerLives.OnLoseLife += Hide;
        GameStateManager.OnGameRevive += UpdateSprite;
    }

    void UpdateSprite()
    {
        if (PlayerPrefs.HasKey("PowerUp_Life Support"))
            spriteRend.enabled = true;
        else
            spriteRend.enabled = false;
    }

    void Hide()
    {
        // Any lost life hides it, whether or not the extra life was the one spent.
        spriteRend.enabled = false;
    }
}
