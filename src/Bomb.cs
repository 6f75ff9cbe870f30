/*
 * Pooled hazard that arms on first contact with a Player-tagged collider. After explodeDelay
 * seconds it raises OnTrigger, then enables its child Explosion collider for explodeLength
 * seconds, then returns itself to ObjectPool. OnEnable clears the armed flag and hides the
 * explosion, so a recycled bomb starts fresh.
 */
using UnityEngine;
using MEC;
using System.Collections.Generic;

public class Bomb : MonoBehaviour {
	public float explodeDelay = 1;
	float explodeLength = .2f;
	Collider2D explosionCollider;

	bool activated = false;
	string activateTag;

	public static event System.Action OnTrigger;

	void OnEnable() {
		// The tag is built once from this instance's hash code, so each bomb's countdown can be
		// killed without touching any other bomb's.
		if (activateTag == null) {
			activateTag = this.GetHashCode() + "Activate";
		}

		if (explosionCollider != null) {
			explosionCollider.enabled = false;
		}
		activated = false;
	}

	void Awake() {
		explosionCollider = transform.Find("Explosion").GetComponent<Collider2D>();
		explosionCollider.enabled = false;
	}

	void OnTriggerEnter2D(Collider2D hit) {
		if (hit.tag == "Player" && !activated) {
			Activate ();
		}
	}

	void Activate() {
		Timing.KillCoroutines(activateTag);
		Timing.RunCoroutine(_Activate(), activateTag);
	}

	IEnumerator<float> _Activate() {
		activated = true;
		// With the defaults, the explosion collider is live from 1 s to 1.2 s after contact.
		yield return Timing.WaitForSeconds(explodeDelay);

		if (OnTrigger != null) {
			OnTrigger();
		}
		explosionCollider.enabled = true;
		yield return Timing.WaitForSeconds(explodeLength);
		explosionCollider.enabled = false;

		ObjectPool.Recycle(gameObject);
	}
}
