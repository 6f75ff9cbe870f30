/*
 * Caps the application's target frame rate at 60 when the component awakes.
 */
using UnityEngine;

public class FPSLimit : MonoBehaviour
{
    private void Awake()
    {
        Application.targetFrameRate = 60;
    }
}
