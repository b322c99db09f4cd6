/*
 * Static pass-throughs that write and read clipboard text via UniClipboard; instances hold no
 * state.
 */
using UnityEngine;

public class PlatformTool  
{
    public PlatformTool()
    { 
    }

    public static void CopyTextToClipboard(string text)
    {
        UniClipboard.SetText(text);
    }

    public static string GetTextOnClipboard()
    {
        return UniClipboard.GetText();
    }
}
