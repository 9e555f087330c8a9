using System;
using System.IO;

namespace BeatTheFood.Example
{
    public static class Program
    {
        // dotnet run --project example [-- --data FOLDER]: the player's progress and the game server's state go
        // in FOLDER (default: save); an empty folder is a new player. Commands come one a line on standard input.
        public static int Main(string[] args)
        {
            string folder = "save";
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--data")
                {
                    folder = args[i + 1];
                }
            }
            Host host = new Host(folder, Console.Out);
            Console.WriteLine("Beat The Food. Commands: tap <button>, set <control> <value>, touch <x> <y> [<x2> <y2>], hit <object>, wait <seconds>, pause, show, quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (Console.IsInputRedirected)
                {
                    Console.WriteLine("> " + line);
                }
                if (!host.Execute(line.TrimEnd('\r')))
                {
                    return 0;
                }
            }
            host.Execute("quit");
            return 0;
        }
    }
}
