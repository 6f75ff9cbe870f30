/*
 * Declares the platform-specific operations a client implementation supplies. These are building a
 * platform configuration from client settings, creating a token client, placing popups through a
 * native API client pointer, and fetching player stats with a status code.
 */
using UnityEngine;
using GooglePlayGames.BasicApi;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    internal interface IClientImpl
    {
        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);

        void GetPlayerStats(System.IntPtr apiClientPtr, System.Action<CommonStatusCodes, PlayerStats> callback);
    }
}
