/*
 * Raises OnExplode when a Player-tagged collider enters this trigger, ignoring colliders on the
 * CollectibleCollider layer, matched case-insensitively.
 */
using UnityEngine;

public class BombExplosion : MonoBehaviour {
	public static event System.Action OnExplode;

	void OnTriggerEnter2D(Collider2D hit) {
		if (hit.tag == "Player" && LayerMask.LayerToName(hit.gameObject.layer).ToLower() != "collectiblecollider" && OnExplode != null) {
			OnExplode();
		}
	}
}
