/*
 * Declares the contract for a result object that reports a Status through getStatus.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
    public interface Result {
        Status getStatus();
    }
}
