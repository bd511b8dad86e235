using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate for OnUploadProgress.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
