using UnityEngine;

/// <summary>
/// Sets a uniform random scale between scaleRange.x and scaleRange.y, inclusive, each time it is
/// enabled.
/// </summary>
public class RandomScale : MonoBehaviour {

    public Vector2 scaleRange = new Vector2(1f, 1f);

    private void OnEnable() {

        transform.localScale = Vector3.one * Random.Range(scaleRange.x, scaleRange.y);
    }
}
