// Stand-in for the Google Play services Java bindings: the types that the game's
// Com.Google.Android.Gms interfaces name. Nothing uses them; they only make those interfaces
// compile.
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }

    public class PendingResult<R>
    {
    }

    public class Status
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class PlayerStats
    {
    }

    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
