// Stand-in for the local-notification plugin's NotificationParams: one notification to schedule.
using UnityEngine;

public class NotificationParams
{
    public readonly int Id;
    public readonly string Title;
    public readonly string Header;
    public readonly string Text;

    public int DelayInSeconds { get; set; }
    public string LargeIconPath { get; set; }
    public Color NewIconStyleColor { get; set; }

    public NotificationParams(int id, string title, string header, string text, string smallIcon)
    {
        Id = id;
        Title = title;
        Header = header;
        Text = text;
    }

    public override string ToString()
    {
        return "#" + Id + " in " + DelayInSeconds + " s: " + Title + " / " + Header + " / " + Text;
    }
}
