// Stand-in for the NativeShare plugin: no share sheet here; Share() prints what would be shared and keeps
// it in LastShared so a test can see it.
using System;

public class NativeShare
{
    public static NativeShare LastShared { get; private set; }

    public string Title { get; private set; }
    public string Text { get; private set; }
    public string Subject { get; private set; }

    public NativeShare SetTitle(string title) { Title = title; return this; }
    public NativeShare SetText(string text) { Text = text; return this; }
    public NativeShare SetSubject(string subject) { Subject = subject; return this; }

    public void Share()
    {
        LastShared = this;
        Console.WriteLine("NativeShare: title=\"" + Title + "\" subject=\"" + Subject + "\" text=\"" + Text + "\"");
    }
}
