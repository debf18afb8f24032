// The player: starts the game on the engine stand-in and runs commands from the command line, then from standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace XiaochuPlayer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int seed = 0;
            int i = 0;
            if (args.Length >= 2 && args[0] == "--seed")
            {
                if (!int.TryParse(args[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out seed))
                {
                    Console.Error.WriteLine("--seed needs a number");
                    return 2;
                }
                i = 2;
            }
            Commands.Setup(seed, null);
            Host.LogWriter = Console.Error;

            // Command-line words are split into commands where a command name starts.
            List<string> lines = new List<string>();
            for (; i < args.Length; i++)
            {
                if (lines.Count == 0 || Commands.IsCommand(args[i])) lines.Add(args[i]);
                else lines[lines.Count - 1] += " " + args[i];
            }
            foreach (string line in lines)
            {
                if (!RunLine(line)) return 0;
            }
            if (lines.Count == 0 || Console.IsInputRedirected)
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    if (!RunLine(line)) return 0;
                }
            }
            return 0;
        }

        // False once the game quits.
        static bool RunLine(string line)
        {
            Console.Out.Write(Commands.Run(line));
            Console.Out.Flush();
            return !Host.QuitRequested;
        }
    }
}
