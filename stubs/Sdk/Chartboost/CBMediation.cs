// Stand-in for Chartboost's CBMediation: the mediation network named to the SDK.
namespace ChartboostSDK
{
    public class CBMediation
    {
        public static readonly CBMediation AdMob = new CBMediation("AdMob");

        private readonly string _name;

        private CBMediation(string name)
        {
            _name = name;
        }

        public override string ToString()
        {
            return _name;
        }
    }
}
