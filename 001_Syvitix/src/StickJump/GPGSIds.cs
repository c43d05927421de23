/*
 * Holds compile-time string constants for the app package and for the achievement and leaderboard
 * identifiers. They must stay const because the Achievment enum uses them inside attribute
 * arguments, and C# accepts only constant expressions there. A const value is copied into each
 * referencing assembly when that assembly compiles, so changing one here takes effect only after
 * its users are rebuilt.
 */
namespace StickJump {
public static class GPGSIds
{    
    public const string package_name =
            "com.telbevel.sticky";

    /// <summary>
    /// Each achievement constant in this class is referenced by exactly one Achievment member's
    /// AchievementAttr, once as it stands and once behind the "grp." prefix. Renaming or deleting a
    /// constant therefore breaks that attribute at compile time.
    /// </summary>
    public const string achievement_foodie =
            "YOUR_ACHIEVEMENT_FOODIE_ID";
    public const string achievement_banquet =
            "YOUR_ACHIEVEMENT_BANQUET_ID";
    public const string achievement_hermit =
            "YOUR_ACHIEVEMENT_HERMIT_ID";
    /// <summary>
    /// Leaderboard and achievement constants are interleaved. Their order here has no effect,
    /// because each is reached by name.
    /// </summary>
    public const string leaderboard_new_open_beta =
            "YOUR_LEADERBOARD_NEW_OPEN_BETA_ID";
    public const string achievement_hunter =
            "YOUR_ACHIEVEMENT_HUNTER_ID";
    public const string leaderboard_balance_part_3 =
            "YOUR_LEADERBOARD_BALANCE_PART_3_ID";
    public const string achievement_leprecaun =
            "YOUR_ACHIEVEMENT_LEPRECAUN_ID";
    public const string achievement_doctor =
            "YOUR_ACHIEVEMENT_DOCTOR_ID";
    public const string achievement_undead =
            "YOUR_ACHIEVEMENT_UNDEAD_ID";
    public const string achievement_launch =
            "YOUR_ACHIEVEMENT_LAUNCH_ID";
    public const string leaderboard_open_beta =
            "YOUR_LEADERBOARD_OPEN_BETA_ID";
    public const string achievement_collector =
            "YOUR_ACHIEVEMENT_COLLECTOR_ID";
    public const string achievement_smasher =
            "YOUR_ACHIEVEMENT_SMASHER_ID";
    public const string achievement_untouchable =
            "YOUR_ACHIEVEMENT_UNTOUCHABLE_ID";
    public const string achievement_novice =
            "YOUR_ACHIEVEMENT_NOVICE_ID";
    public const string achievement_dinner =
            "YOUR_ACHIEVEMENT_DINNER_ID";
    public const string achievement_feast =
            "YOUR_ACHIEVEMENT_FEAST_ID";
    public const string leaderboard_go_hard =
            "YOUR_LEADERBOARD_GO_HARD_ID";
    public const string leaderboard_top =
            "YOUR_LEADERBOARD_TOP_ID";
    public const string leaderboard_balance_part_2 =
            "YOUR_LEADERBOARD_BALANCE_PART_2_ID";
    public const string achievement_berzerk =
            "YOUR_ACHIEVEMENT_BERZERK_ID";
}
}
