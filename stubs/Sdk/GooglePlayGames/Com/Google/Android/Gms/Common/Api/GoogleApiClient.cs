// Stand-in for the Google Play services Java wrapper GoogleApiClient (named by the tree's Gms fragments).
namespace Com.Google.Android.Gms.Common.Api
{
    public class GoogleApiClient
    {
    }
}
