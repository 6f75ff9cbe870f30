/*
 * Declares a callback whose onResult receives a result of a type constrained to Result.
 */
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api {
    public interface ResultCallback<R> where R: Result {
        void onResult(R result);
    }
}
