/*
 * Holds a tag with a caught exception; it derives from no exception type, so it is carried as
 * data, not thrown.
 */
using System;

public class DownloadException 
{
    public DownloadException(string tag, Exception e) {
        this.Tag = tag;
        this.InnerException = e;
    }
    public string Tag { get; protected set; }

    public Exception InnerException { get; protected set; }

}
