using System;
using UnityEngine;

namespace Game.Example
{
    /// <summary>
    /// The start: boots the game on the engine stand-in and plays it from typed commands, one a line
    /// on standard input, until its end or "quit".
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.InputEncoding = System.Text.Encoding.UTF8;
            Console.OutputEncoding = System.Text.Encoding.UTF8;

            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--save":
                        Host.SaveFolder = value;
                        i++;
                        break;
                    case "--seed":
                        Host.SetSeed(int.Parse(value));
                        i++;
                        break;
                    case "--platform":
                        Host.Platform = string.Equals(value, "android", StringComparison.OrdinalIgnoreCase)
                            ? RuntimePlatform.Android
                            : RuntimePlatform.WindowsPlayer;
                        i++;
                        break;
                    case "--server":
                        Host.ServerAddress = value;
                        i++;
                        break;
                    default:
                        Console.Error.WriteLine("usage: example [--save DIR] [--seed N] [--platform android] [--server host:port]");
                        return 2;
                }
            }

            Host.Output = Console.WriteLine;

            var player = new Player();
            Boot.RegisterAll();
            player.Guard(Boot.Start);
            player.Guard(() => Host.Run(1f));
            player.PrintChanges();

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                if (line == "quit")
                {
                    break;
                }
                // Piped commands are echoed, so the output reads as a transcript.
                if (Console.IsInputRedirected)
                {
                    Host.Output("> " + line);
                }
                player.Execute(line);
            }

            // Closing the app sends it to the background first, as a phone does: the game saves there.
            player.Guard(() => Host.ApplicationPause(true));
            player.PrintChanges();
            return 0;
        }
    }
}
