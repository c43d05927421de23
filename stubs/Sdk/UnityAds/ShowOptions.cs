using System;

// Stand-in for Unity Ads' ShowOptions.
namespace UnityEngine.Advertisements
{
    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }
}
