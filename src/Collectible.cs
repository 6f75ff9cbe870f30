/*
 * Pickup that, on first contact with a Player-tagged collider, raises OnCollect with its type and
 * points, plays a grow-and-fade animation and then returns to ObjectPool. Stars also update saved
 * progress. OnEnable and OnDisable restore scale, colour and visibility so that a pooled instance
 * can be reused.
 */
using UnityEngine;
using MEC;
using System.Collections;
using System.Collections.Generic;

public class Collectible : MonoBehaviour {
	public CollectType type;
	public int points;
	[Space(10)]
	public int starNumber;

	SpriteRenderer spriteRend;
	bool collided = false;

	public enum CollectType {
		None,
		Shard,
		Star
	}

	public static event OnCollectEvent OnCollect;
	public delegate void OnCollectEvent(CollectType type, int points);

	string collectAnimTag;

	Vector3 origScale = Vector3.zero;

	void Awake() {
		collectAnimTag = this.GetHashCode() + "CollectAnim";

		origScale = transform.localScale;
		spriteRend = GetComponent<SpriteRenderer>();
		spriteRend.enabled = true;
	}

	void OnEnable() {
		collided = false;
		// Awake runs before the first OnEnable, so this check only skips the restore when the
		// captured scale was itself zero.
		if (origScale != Vector3.zero) {
			transform.localScale = origScale;
		}
		if (spriteRend != null) {
			spriteRend.color = Color.white;
			spriteRend.enabled = true;
		}
	}

	void OnDisable() {
		Timing.KillCoroutines(collectAnimTag);
		spriteRend.enabled = false;
		transform.localScale = origScale;
		spriteRend.color = Color.white;
	}

	void OnTriggerEnter2D(Collider2D hit) {
		if (hit.tag == "Player" && !collided) {
			collided = true;
			if (type == CollectType.Star) {
				// Adds one to the saved Star count, then writes a key combining the current level
				// info's name and this starNumber.
				PlayerPrefs.SetInt("Star", PlayerPrefs.GetInt("Star", 0) + 1);
				PlayerPrefs.SetInt(LevelSpawner.i.curLevelInfo.name + "_Star_" + starNumber, 0);
			}
			if (OnCollect != null) {
				OnCollect(type, points);
			}
			// Runs under the same tag as the scale tween, so OnDisable stops both.
			Timing.RunCoroutine(CollectAnim(), collectAnimTag);
		}
	}

	IEnumerator<float> CollectAnim() {
		float fadeSpd = 1;

		transform.localScale = origScale;

		Timing.RunCoroutine(Auto.ScaleTo(transform, origScale * 7.5f, .75f, EaseType.SineOut, collectAnimTag));
		// Alpha drops by one per second of Timing.DeltaTime. Starting from white's alpha of 1, the
		// fade takes about one second, while the 7.5x scale tween ends after 0.75 s.
		while (spriteRend.color.a > 0) {
			spriteRend.color = new Color(1, 1, 1, spriteRend.color.a - Timing.DeltaTime * fadeSpd);
			yield return Timing.WaitForOneFrame;
		}

		ObjectPool.Recycle(gameObject);
	}
}
