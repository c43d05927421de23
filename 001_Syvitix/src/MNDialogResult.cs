/// <summary>
/// Possible answers a dialog can return, including rating and remind choices.
/// </summary>
public enum MNDialogResult
{
    YES,
    NO,
    RATED,
    REMIND,
    DECLINED,
    CLOSED
}
