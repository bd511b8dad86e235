// Stand-in for the app's server: the command line start, `dotnet run --project stubs/Server -- [port] [socket port]`.
using System;
using System.Threading;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            if (args.Length > 0)
            {
                port = int.Parse(args[0]);
            }
            AppServer server = AppServer.Start(port, args.Length > 1 ? int.Parse(args[1]) : 8091);
            Console.WriteLine("server: " + server.Url + "/");
            Console.WriteLine("socket: 127.0.0.1:" + server.SocketPort);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
