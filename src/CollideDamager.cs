/*
 * Raises OnPlayerHit when a Player-tagged collider enters this trigger, ignoring colliders on the
 * CollectibleCollider layer, matched case-insensitively.
 */
using UnityEngine;

public class CollideDamager : MonoBehaviour {
	public static event System.Action OnPlayerHit;

	void OnTriggerEnter2D(Collider2D hit) {
		if (hit.tag == "Player" && LayerMask.LayerToName(hit.gameObject.layer).ToLower() != "collectiblecollider" && OnPlayerHit != null) {
			OnPlayerHit();
		}
	}
}
