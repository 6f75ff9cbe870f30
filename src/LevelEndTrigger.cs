using UnityEngine;

/// <summary>
/// Raises OnLevelEndTriggerHit once when a Player-tagged collider enters, then destroys the
/// grandparent object. isHit resets each time the trigger is enabled.
/// </summary>
public class LevelEndTrigger : MonoBehaviour {

    private bool isHit;

    public static event System.Action OnLevelEndTriggerHit;

    private void OnEnable() {

        isHit = false;
    }

    private void OnTriggerEnter2D(Collider2D hit) {

        if (hit.tag == "Player" && !isHit) {
            isHit = true;

            if (OnLevelEndTriggerHit != null) {
                OnLevelEndTriggerHit();
            }

            Destroy(transform.parent.parent.gameObject);
        }
    }
}
