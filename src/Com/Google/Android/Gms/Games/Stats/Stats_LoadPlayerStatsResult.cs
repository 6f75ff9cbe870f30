/*
 * Declares a Result that also exposes the loaded PlayerStats.
 */
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats_LoadPlayerStatsResult : Result {
        PlayerStats getPlayerStats();
    }
}
