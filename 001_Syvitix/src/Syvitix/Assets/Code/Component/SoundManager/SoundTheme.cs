/*
 * Lists sound themes, and SoundThemeAttr binds each theme to a sound name string. Several themes
 * can share one sound while callers still name the event they play it for.
 */
namespace Syvitix.Assets.Code.Component.SoundManager
{
    /// <summary>
    /// список всех тем звуков
    /// </summary>
    public enum SoundTheme
    {
        /// <summary>
        /// These three interface themes all pass the same string, so changing one of them leaves
        /// the other two untouched.
        /// </summary>
        [SoundThemeAttr("button_press")]
        ButtonClick,

        [SoundThemeAttr("button_press")]
        EffectSliderValueChange,

        [SoundThemeAttr("button_press")]
        MusicSliderValueChange,


        /// <summary>
        /// The four hit themes are consecutive members, so their values run from StickyHit0 up to
        /// StickyHit0 + 3. Inserting a member between them shifts that sequence.
        /// </summary>
        [SoundThemeAttr("sound_sticky_hit_0")]
        StickyHit0,

        [SoundThemeAttr("sound_sticky_hit_1")]
        StickyHit1,

        [SoundThemeAttr("sound_sticky_hit_2")]
        StickyHit2,

        [SoundThemeAttr("sound_sticky_hit_3")]
        StickyHit3,

        [SoundThemeAttr("sound_wall_collide")]
        WallCollide,

        [SoundThemeAttr("hit_on_toxic_bubble")]
        HitToxicBubble,



        [SoundThemeAttr("sound_eat_fly_golden")]
        EatGoldenFly,

        [SoundThemeAttr("sound_eat_fly_normal")]
        EatNormalFly,

        /// <summary>
        /// EatGreedyFly reuses the normal fly sound string, whereas EatGoldenFly has its own.
        /// </summary>
        [SoundThemeAttr("sound_eat_fly_normal")]
        EatGreedyFly,

        [SoundThemeAttr("sound_eat_heart")]
        EatHeart,



        [SoundThemeAttr("sound_ice_bubble_crash")]
        CrashBubbleIce,

        [SoundThemeAttr("sound_bonus_greedy")]
        BonusGreedy,

        [SoundThemeAttr("sound_bonus_frost")]
        BonusFreeze,

        [SoundThemeAttr("sound_player_death")]
        Death,



        [SoundThemeAttr("sound_buy")]
        Buy,

        [SoundThemeAttr("sound_points_get")]
        PointsGet
    }
}
