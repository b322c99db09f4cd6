// Stand-in for UniClipboard (the device clipboard plugin): the clipboard text is kept in memory.
public static partial class UniClipboard
{
    static string text = "";

    public static void SetText(string value) { text = value ?? ""; }

    public static string GetText() { return text; }
}
