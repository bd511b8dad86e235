// Stand-in for the BestHTTP plugin's HTTPManager: OnQuit aborts every request in flight (those made through UnityImageLoader's BestHttpImpl); later requests run as usual.
using System.Threading;

namespace BestHTTP
{
    public static class HTTPManager
    {
        static CancellationTokenSource running = new CancellationTokenSource();

        internal static CancellationToken Token
        {
            get { return running.Token; }
        }

        public static void OnQuit()
        {
            CancellationTokenSource aborted = Interlocked.Exchange(ref running, new CancellationTokenSource());
            aborted.Cancel();
        }
    }
}
