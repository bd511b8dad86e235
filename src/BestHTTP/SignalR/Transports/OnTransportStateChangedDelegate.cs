using System;

namespace BestHTTP.SignalR.Transports
{
    /// <summary>
    /// Delegate for state change supervision.
    /// </summary>
    public delegate void OnTransportStateChangedDelegate(TransportBase transport, TransportStates oldState, TransportStates newState);
}
