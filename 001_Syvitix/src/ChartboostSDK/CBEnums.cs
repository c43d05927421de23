namespace ChartboostSDK
{
    public enum CBStatusBarBehavior
    {
        Ignore,             //Status bar may overlap the Chartboost view, regardless of visibility
        RespectButtons,     //Chartboost view may overlap the nav bar unless it's hidden, but will never overlap the status bar
        Respect             //Chartboost view never overlaps the status bar or nav bar
    }

    public enum CBLevelType
    {
        /// <summary>
        /// Values start at 1 and there is no zero member, so default(CBLevelType) is not a named
        /// value.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        CURRENT_AREA          = 2,
        CHARACTER_LEVEL       = 3,
        OTHER_SEQUENTIAL      = 4,
        OTHER_NONSEQUENTIAL   = 5
    }

    public enum CBClickError
    {
        UriInvalid,
        UriUnrecognized,
        AgeGateFailure,
        Internal
    }
} // end namespace
