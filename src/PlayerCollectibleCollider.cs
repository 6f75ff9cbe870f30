/*
 * Sets the pickup circle collider's radius to powerUpSize when the Magnetic Field power-up key
 * exists in PlayerPrefs, otherwise to normalSize, and checks again on enable, game start and
 * revive.
 */
using UnityEngine;

public class PlayerCollectibleCollider : MonoBehaviour
{
    //change collider size related to powerups

    CircleCollider2D col;

    public float normalSize;
    public float powerUpSize;

    void OnDisable()
    {
        // Unsubscribing in both OnDisable and OnDestroy does no harm, since removing a handler
        // that is not attached does nothing.
        GameStateManager.OnGameStart -= UpdateSize;
        GameStateManager.OnGameRevive -= UpdateSize;
    }

    void OnDestroy()
    {
        GameStateManager.OnGameStart -= UpdateSize;
        GameStateManager.OnGameRevive -= UpdateSize;
    }

    void OnEnable()
    {
        col = GetComponent<CircleCollider2D>();
        UpdateSize();
        GameStateManager.OnGameStart += UpdateSize;
        GameStateManager.OnGameRevive += UpdateSize;
    }

    void UpdateSize()
    {
        if(PlayerPrefs.HasKey("PowerUp_Magnetic Field"))
        {
            col.radius = powerUpSize;
        }
        else
        {
            col.radius = normalSize;
        }
    }
}
