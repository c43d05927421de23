/*
 * Declares three enumerations: outcomes of recording an analytics event, a logging verbosity
 * level, and a user gender.
 */
namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed
    }

    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug,
        All
    }

    public enum UserGender
    {
        None,
        Male,
        Female
    }
}
