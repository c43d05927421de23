// Stand-in for the Google Play services Java wrapper PendingResult (named by the tree's Stats).
namespace Com.Google.Android.Gms.Common.Api
{
    public class PendingResult<R>
    {
    }
}
