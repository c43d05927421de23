// Stand-in for the Google Play services Java wrapper Stats_LoadPlayerStatsResultObject.
namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
