/*
 * Callback signatures for an EventSource: an error with text, named events and messages carrying a
 * Message, plain notifications, and state changes with the old and new state.
 */
using BestHTTP.Extensions;

namespace BestHTTP.ServerSentEvents
{
    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    public delegate void OnEventDelegate (EventSource eventSource, Message message);

    public delegate void OnGeneralEventDelegate(EventSource eventSource);

    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// The only one returning bool, so the handler decides about the retry.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);

    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
