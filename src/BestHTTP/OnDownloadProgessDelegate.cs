using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate for OnDownloadProgress.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
}
