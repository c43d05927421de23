// Stand-in for Google Play Games' PlayGamesAchievement: an achievement's reported progress.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesAchievement : IAchievement
    {
        public void ReportProgress(Action<bool> callback)
        {
            Social.ReportProgress(id, percentCompleted, callback);
        }

        public string id { get; set; }
        public double percentCompleted { get; set; }
        public bool completed { get { return percentCompleted >= 100; } }
        public bool hidden { get { return false; } }
        public DateTime lastReportedDate { get; set; }
    }
}
