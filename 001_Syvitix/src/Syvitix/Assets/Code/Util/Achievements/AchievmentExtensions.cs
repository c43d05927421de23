/*
 * Looks up the store IDs for an Achievment value by reading the AchievementAttr attached to it. It
 * also caches the full list of enum values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Code.Util;

namespace Syvitix.Assets.Code.Util.Achievements {
    public static class AchievmentExtensions {
        private static List<Achievment> _achievments;

        public static List<Achievment> GetAchievmentList() {
            // The list is built once on the first call. Later calls return that same list
            // instance.
            return _achievments ?? (_achievments = Enum.GetValues(typeof(Achievment)).Cast<Achievment>().ToList());
        }

        private static AchievementAttr GetAchievemntAttr(this Achievment achievment) {
            return achievment.GetAttr() as AchievementAttr;
        }

        public static string GetGooglePlayId(this Achievment achievment) {
            return achievment.GetAchievemntAttr().GooglePlayId;
        }

        public static string GetAppleGamesId(this Achievment achievment) {
            return achievment.GetAchievemntAttr().AppleGamesId;
        }
    }
}
