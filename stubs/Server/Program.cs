// Stand-in for the app's server: the command line start, `dotnet run --project stubs/Server -- [port]`.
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
            AppServer server = AppServer.Start(port);
            Console.WriteLine("server: " + server.Url + "/");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
