// Stand-in for the ads service (UnityEngine.Advertisements): Show prints that an ad played and
// calls back Finished once initialized, Failed before.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool initialized;

		static Advertisement() { Host.Launched += () => initialized = false; }

		public static void Initialize(string gameId) { initialized = true; }

		public static void Show(string placementId, ShowOptions options)
		{
			ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
			Host.Print("[ad] " + (placementId.Length > 0 ? placementId : "default") + " ad: " + result);
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
