using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate type for request events.
    /// </summary>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
