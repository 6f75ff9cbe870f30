using UnityEngine;

/// <summary>
/// Returns its own object to the pool whenever it is disabled or destroyed.
/// </summary>
public class PathDrawPoint : MonoBehaviour {

    private void OnDisable() {

        ObjectPool.Recycle(this.gameObject);
    }

    private void OnDestroy() {

        ObjectPool.Recycle(this.gameObject);
    }
}
