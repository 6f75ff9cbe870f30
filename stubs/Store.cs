// Stand-in for the app store's billing service behind InAppsManagerK: every purchase is answered
// unpaid. Only a test's own call to AnswerPaid makes it answer paid.
namespace Billing
{
	public static class Store
	{
		static bool answerPaid;

		static Store() { UnityEngine.Host.Launched += () => answerPaid = false; }

		public static void AnswerPaid() { answerPaid = true; }

		public static bool Purchase(string productKey)
		{
			UnityEngine.Host.Print("[store] " + productKey + ": " + (answerPaid ? "paid" : "unpaid"));
			return answerPaid;
		}
	}
}
