/*
 * Marks out a PathInfo route with pooled point prefabs. When enabled, it waits each frame until
 * its PathInfo reports prepared. It then spawns points at path fractions 0 and 1 and at pointCount
 * evenly spaced fractions between them, in local or world coordinates depending on localSpacePath.
 */
using System.Collections.Generic;
using MEC;
using UnityEngine;

public class PathDrawer : MonoBehaviour {

    public GameObject pointPrefab;
    public int pointCount = 8;

    private PathInfo path;
    public bool localSpacePath;

    private string drawPathTag;

    private void OnDisable() {

        if (drawPathTag != null) {
            Timing.KillCoroutines(drawPathTag);
        }
    }

    private void OnDestroy() {

        if (drawPathTag != null) {
            Timing.KillCoroutines(drawPathTag);
        }
    }

    private void OnEnable() {

        // The tag comes from the hash code, so only this drawer's coroutine is killed or
        // restarted.
        drawPathTag = this.GetHashCode() + "DrawPathTag";

        if (path == null) {
            path = GetComponent<PathInfo>();
        }

        Timing.KillCoroutines(drawPathTag);

        Timing.RunCoroutine(DrawPath(), drawPathTag);
    }

    private IEnumerator<float> DrawPath() {

        // Polling every frame ensures sampling happens only after PathInfo has built its lerp
        // table.
        while (path == null || (path != null && !path.prepared)) {

            yield return 0f;
        }

        ObjectPool.Spawn(pointPrefab, transform, localSpacePath ? path.GetLocalPosition(0) : path.GetPosition(0), Quaternion.identity);
        ObjectPool.Spawn(pointPrefab, transform, localSpacePath ? path.GetLocalPosition(1) : path.GetPosition(1), Quaternion.identity);

        // With pointCount 8, inc is 1/9, so the points fall at 1/9 through 8/9; the endpoints were
        // spawned just above.
        float inc = 1f / (pointCount + 1f);

        for (int i = 1; i <= pointCount; i++) {

            ObjectPool.Spawn(pointPrefab, transform, localSpacePath ? path.GetLocalPosition(inc * i) : path.GetPosition(inc * i), Quaternion.identity);

        }
    }
}
