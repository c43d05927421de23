// Stand-in for the Google Play services Java wrapper Status (named by the tree's Gms fragments).
namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
