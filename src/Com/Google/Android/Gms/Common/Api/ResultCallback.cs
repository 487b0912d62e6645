/*
 * Callback that receives one result, typed to any Result implementation, through onResult.
 */
using Com.Google.Android.Gms.Common.Api;
using Java.Lang;

namespace Com.Google.Android.Gms.Common.Api
{
    public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
    {
        void onResult(R result);
    }
}
