using System.Collections.Generic;
using UnityEngine;
using MEC;

/// <summary>
/// Tweens run as MEC coroutines. A tween given a tag runs its frames under that tag, so
/// Timing.KillCoroutines(tag) stops it.
/// </summary>
public static class Auto
{
    public static IEnumerator<float> ScaleTo(Transform target, Vector3 to, float duration, EaseType ease, string tag)
    {
        yield return Timing.WaitUntilDone(Timing.RunCoroutine(_Scale(target, target.localScale, to, duration, GetEaser(ease)), tag));
    }

    /// <summary>
    /// Jumps to from, then goes back to the scale the transform had.
    /// </summary>
    public static IEnumerator<float> ScaleFrom(Transform target, Vector3 from, float duration, string tag)
    {
        yield return Timing.WaitUntilDone(Timing.RunCoroutine(_Scale(target, from, target.localScale, duration, GetEaser(EaseType.Linear)), tag));
    }

    static IEnumerator<float> _Scale(Transform target, Vector3 from, Vector3 to, float duration, Easer easer)
    {
        float elapsed = 0f;

        while (elapsed < duration)
        {
            target.localScale = Vector3.Lerp(from, to, easer(elapsed / duration));
            yield return 0f;
            elapsed += Timing.DeltaTime;
        }

        target.localScale = to;
    }

    /// <summary>
    /// Moves the transform at random within plus or minus amount of where it was, then puts it back.
    /// </summary>
    public static IEnumerator<float> Shake(Transform target, Vector3 amount, float duration)
    {
        Vector3 origin = target.position;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            target.position = origin + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
            yield return 0f;
            elapsed += Timing.DeltaTime;
        }

        target.position = origin;
    }

    static Easer GetEaser(EaseType ease)
    {
        switch (ease)
        {
            case EaseType.SineOut:
                return t => Mathf.Sin(t * Mathf.PI / 2f);
            default:
                return t => t;
        }
    }
}
