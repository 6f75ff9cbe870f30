/*
 * Turns its child transforms, in hierarchy order, into a polyline measured by fraction of total
 * length, from 0 to 1. On enable it caches the children, adds up the segment lengths in local
 * space, normalises them into pointLerpValue and sets prepared. GetLocalPosition and GetPosition
 * then map a fraction to a point by interpolating within the matching segment. It returns itself
 * to the pool on game start or exit, and disabling it clears prepared.
 */
using System.Collections.Generic;
using UnityEngine;

public class PathInfo : MonoBehaviour {

    public bool loop;

    /// <summary>
    /// Readers such as PathDrawer wait for this flag before sampling.
    /// </summary>
    public bool prepared { get; private set; }

    /// <summary>
    /// Filled from the children only while empty, so it is kept across pooled reuse.
    /// </summary>
    private List<Transform> points = new List<Transform>();
    private float[] pointLerpValue;

    private void OnDisable() {

        Hide();
    }

    private void OnDestroy() {

        Hide();
    }

    private void OnEnable() {

        GameStateManager.OnGameStart += Recycle;
        GameStateManager.OnGameExit += Recycle;

        Initialize();
    }

    private void Initialize() {

        prepared = false;

        if (points.Count <= 0) {
            foreach (Transform child in transform) {
                points.Add(child);
            }
        }

        float distanceCounter = 0;
        // lengths[0] stays 0, and each later entry holds the distance travelled up to that point.
        float[] lengths = new float[points.Count];

        for (int i = 0; i < lengths.Length; i++) {
            if (i > 0) {
                distanceCounter += Vector3.Distance(points[i - 1].localPosition, points[i].localPosition);
                lengths[i] = distanceCounter;
            }
        }

        pointLerpValue = new float[points.Count];

        // Points at local x 0, 3 and 4 give lengths 0, 3 and 4 over a total of 4, so the values
        // are 0, 0.75 and 1. If every point coincides, InverseLerp over a zero range yields 0 for
        // the middle points.
        for (int i = 0; i < pointLerpValue.Length; i++) {
            if (i == 0) {
                pointLerpValue[i] = 0f;
            } else if (i == pointLerpValue.Length - 1) {
                pointLerpValue[i] = 1f;
            } else {
                pointLerpValue[i] = Mathf.InverseLerp(0f, distanceCounter, lengths[i]);
            }
        }

        prepared = true;
    }

    public Vector3 GetLocalPosition(float lerp) {

        if (!prepared) return Vector3.zero;

        for (int i = 0; i < pointLerpValue.Length; i++) {

            // The first value that reaches lerp selects the segment. For lerp 0.5 with values 0,
            // 0.75 and 1, index 1 matches and the result lies 0.5/0.75 ≈ 0.667 of the way from
            // point 0 to point 1.
            if (pointLerpValue[i] >= lerp) {

                // A lerp of 0 or less matches index 0 and returns the first point unchanged.
                if (i <= 0) {
                    return points[i].localPosition;
                }

                return Vector3.Lerp(points[i - 1].localPosition, points[i].localPosition, Mathf.InverseLerp(pointLerpValue[i - 1], pointLerpValue[i], lerp));
            }
        }

        // Reached when lerp exceeds 1 or there are no points.
        return Vector3.zero;
    }

    public Vector3 GetPosition(float lerp) {

        if (!prepared) return Vector3.zero;

        for (int i = 0; i < pointLerpValue.Length; i++) {

            if (pointLerpValue[i] >= lerp) {

                if (i <= 0) {
                    return points[i].position;
                }

                // Same search as GetLocalPosition, but it blends world positions, so any parent
                // movement or scale is included.
                return Vector3.Lerp(points[i - 1].position, points[i].position, Mathf.InverseLerp(pointLerpValue[i - 1], pointLerpValue[i], lerp));
            }
        }

        return Vector3.zero;
    }

    /// <summary>
    /// Unsubscribing before pooling keeps a pooled path from reacting to later game events.
    /// </summary>
    private void Recycle() {

        GameStateManager.OnGameExit -= Recycle;
        GameStateManager.OnGameStart -= Recycle;

        ObjectPool.Recycle(this.gameObject);
    }

    private void Hide() {

        GameStateManager.OnGameExit -= Recycle;
        GameStateManager.OnGameStart -= Recycle;

        // Cleared so that anything waiting on prepared waits again until the next Initialize.
        prepared = false;
    }
}
