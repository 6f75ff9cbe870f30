/*
 * Shakes this transform whenever a life is lost, subscribing in Awake and unsubscribing in
 * OnDestroy. The rest position is captured once in Awake, so every shake returns the object to
 * that first spot.
 */
using UnityEngine;
using MEC;
using System.Collections.Generic;

public class Screenshaker : MonoBehaviour {
	Vector3 origPos;
	float intensity = .8f;
	string screenshakeTag;

	void Awake() {
		screenshakeTag = this.GetHashCode() + "Screenshake";
		origPos = transform.position;
		PlayerLives.OnLoseLife += Screenshake;
	}

	void OnDestroy() {
		PlayerLives.OnLoseLife -= Screenshake;
	}

	void Screenshake() {
		// Killing the previous run under the same tag first, and resetting the position before and
		// after, keeps an interrupted shake from leaving an offset.
		Timing.KillCoroutines(screenshakeTag);
		Timing.RunCoroutine(_Screenshake(), screenshakeTag);
	}

	IEnumerator<float> _Screenshake() {
		transform.position = origPos;
		yield return Timing.WaitUntilDone(Timing.RunCoroutine(Auto.Shake(transform, Vector3.one * intensity, .1f), screenshakeTag));
		transform.position = origPos;
	}
}
