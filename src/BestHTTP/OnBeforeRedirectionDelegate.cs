using System;

namespace BestHTTP
{
    /// <summary>
    /// Delegate type for OnBeforeRedirection events.
    /// </summary>
    /// <param name="originalRequest">The redirected request</param>
    /// <param name="response">The redirect response</param>
    /// <param name="redirectUri">The new redirection target uri</param>
    /// <returns>User have to return true to let the plugin follow the redirection or false to disable it</returns>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
