/*
 * Result interfaces that expose a Status, plus typed callbacks that receive such results.
 */
namespace Com.Google.Android.Gms.Common.Api
{
    public interface Result
    {
        Status getStatus();
    }

    public interface ResultCallback<R> where R : Result
    {
        void onResult(R result);
    }
}
