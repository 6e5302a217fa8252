using System;
using System.IO;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// The host: starts the game with its data in a folder (first argument, default ./save) and
    /// runs frames in real time, reading one command a line from standard input or from the file
    /// given as the second argument.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string dataFolder = args.Length > 0 ? args[0] : "save";
            TextReader input = args.Length > 1 ? new StreamReader(args[1]) : Console.In;
            Host.Start(dataFolder);
            var commands = new Commands(Console.Out, true);
            commands.Run("wait 1");
            string line;
            while (!UnityHost.HasQuit && (line = input.ReadLine()) != null)
            {
                Console.WriteLine("> " + line);
                commands.Run(line);
            }
            UnityHost.Quit();
        }
    }
}
