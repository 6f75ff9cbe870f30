/*
 * Declares read-only accessors for one player's statistics: average session length, session and
 * purchase counts, days since last play, session and spend percentiles, and churn, spend and
 * high-spender probabilities, plus a spend figure for the next 28 days.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats {
    public interface PlayerStats {
        float getAverageSessionLength();

        float getChurnProbability();

        int getDaysSinceLastPlayed();

        int getNumberOfPurchases();

        int getNumberOfSessions();

        float getSessionPercentile();

        float getSpendPercentile();

        float getSpendProbability();

        float getHighSpenderProbability();

        float getTotalSpendNext28Days();
    }
}
