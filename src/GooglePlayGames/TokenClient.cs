using System;

namespace GooglePlayGames
{
    /// <summary>
    /// Declares a token client. Setters choose what to request (auth code, email, ID token, web
    /// client id, account name, scopes, hidden popups), and FetchTokens requests tokens and reports
    /// an int to its callback. Getters return the email, auth code and ID token.
    /// </summary>
    internal interface TokenClient
    {
        string GetEmail();

        string GetAuthCode();

        string GetIdToken();

        void GetAnotherServerAuthCode(bool reAuthenticateIfNeeded, Action<string> callback);

        void Signout();

        void SetRequestAuthCode(bool flag, bool forceRefresh);

        void SetRequestEmail(bool flag);

        void SetRequestIdToken(bool flag);

        void SetWebClientId(string webClientId);

        void SetAccountName(string accountName);

        void AddOauthScopes(params string[] scopes);

        void SetHidePopups(bool flag);

        void FetchTokens(bool silent, Action<int> callback);
    }
}
