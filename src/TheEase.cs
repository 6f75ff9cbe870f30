using UnityEngine;

/// <summary>
/// Declares an easing delegate that maps t to an eased value, and names the available easing
/// curves.
/// </summary>
public delegate float Easer(float t);

public enum EaseType {
    Linear,
    QuadIn, QuadOut, QuadInOut,
    CubeIn, CubeOut, CubeInOut,
    BackIn, BackOut, BackInOut,
    ExpoIn, ExpoOut, ExpoInOut,
    SineIn, SineOut, SineInOut,
    ElasticIn, ElasticOut, ElasticInOut,
};
