// Stand-in for Mobile Native Popups' MobileNativeDialog (a native Yes/No dialog). A dialog stays
// open until the host or a test calls AnswerPending(), which answers every open dialog with
// NextAnswer (the host sets it from its answer=YES|NO setting; NO by default).
using System;
using System.Collections.Generic;
using UnityEngine;

public class MobileNativeDialog
{
    public static MNDialogResult NextAnswer = MNDialogResult.NO;
    public static readonly List<MobileNativeDialog> Pending = new List<MobileNativeDialog>();

    public event Action<MNDialogResult> OnComplete;

    public MobileNativeDialog(string title, string message)
    {
        Pending.Add(this);
        Debug.Log("Native dialog: " + title + " / " + message);
    }

    public static void AnswerPending()
    {
        var open = Pending.ToArray();
        Pending.Clear();
        foreach (var dialog in open)
        {
            Debug.Log("Native dialog answered " + NextAnswer);
            dialog.OnComplete?.Invoke(NextAnswer);
        }
    }
}
