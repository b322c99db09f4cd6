/*
 * Read-only error record for a failed download: an error type, a message, and an HTTP status code
 * that defaults to empty.
 */
using System;

public class DownloadErrorInfo
{
    public DownloadErrorInfo(DownloadErrorType errType, string msg, string httpCode = "") {
        this.Type = errType;
        this.ErrorMsg = msg;
        this.HttpStatusCode = httpCode;
    }
    public DownloadErrorType Type { get; private set; }
    public string ErrorMsg { get; private set; }
    public string HttpStatusCode { get; private set; }
}
