using System;
using UnityEngine;

/// <summary>
/// Raises OnFirstAppOpen on the first launch only, then saves FirstAppOpen so later launches know.
/// </summary>
public class AppOpenTracker : MonoBehaviour
{
    public static event Action OnFirstAppOpen;

    private void Start()
    {
        // Start runs after every Awake, so the other objects have subscribed by now.
        if (PlayerPrefs.HasKey("FirstAppOpen"))
            return;

        PlayerPrefs.SetInt("FirstAppOpen", 0);

        if (OnFirstAppOpen != null)
            OnFirstAppOpen();
    }
}
