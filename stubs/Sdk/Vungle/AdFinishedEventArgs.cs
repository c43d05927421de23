// Stand-in for Vungle 4.x AdFinishedEventArgs: how a played ad ended.
public class AdFinishedEventArgs
{
    public bool IsCompletedView { get; set; }
    public double TimeWatched { get; set; }
    public double TotalDuration { get; set; }
}
