using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// Delegate for reporting progress on an id, with a callback that receives a bool.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress,
      System.Action<bool> callback);
}
