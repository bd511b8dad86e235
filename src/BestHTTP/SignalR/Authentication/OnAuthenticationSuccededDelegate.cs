/*
 * A callback that receives the authentication provider when it succeeds.
 */
using BestHTTP.SignalR.Authentication;

namespace BestHTTP.SignalR.Authentication
{
    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
}
