/*
 * Declares loadPlayerStats, which returns a pending player-stats result and can force a reload.
 */
using UnityEngine;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats {
    public interface Stats {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient apiClient, bool forceReload);

    }
}
