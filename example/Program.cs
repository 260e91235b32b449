// Starts the game at Preload, or at the scene named on the command line, and reads one on-screen
// button a line until quit or the end of input.
using System;

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Open(args.Length > 0 ? args[0] : "Preload");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            if (line.Trim().Length > 0)
                Host.Do(line);
    }
}
