// The player: the host's part of Unity. Loads a scene from the table, runs frames in real time and reads commands from standard input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using UnityEngine;

namespace Player
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Scenes.Install();
            Engine.LoadScene(args.Length > 0 ? args[0] : "Login");
            var commands = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    commands.Add(line);
                commands.Add("quit");
            });
            reader.IsBackground = true;
            reader.Start();
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0;
            while (!UnityEngine.Application.QuitRequested)
            {
                double now = clock.Elapsed.TotalSeconds;
                // Each frame is handed at most 0.1 s, however long the previous frame and the
                // sleep took.
                Engine.Frame((float)Math.Min(now - last, 0.1));
                last = now;
                if (now >= waitUntil && commands.TryTake(out string command))
                {
                    string[] parts = command.Trim().Split(' ', 2);
                    if (parts[0] == "quit")
                        break;
                    if (parts[0] == "wait")
                        waitUntil = now + double.Parse(parts[1], CultureInfo.InvariantCulture);
                    else
                        Console.WriteLine(Commands.Run(command));
                }
                Thread.Sleep(15);
            }
            return 0;
        }
    }
}
