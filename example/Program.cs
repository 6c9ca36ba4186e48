// The start: the game as the engine would run it, driven from the console (or a file of commands).
using System;
using System.IO;

static class Program
{
    static void Main(string[] args)
    {
        // The game's server: this machine, unless the setting names another.
        if (Environment.GetEnvironmentVariable("GAME_SERVER_URL") == null)
            Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:8085");
        Console.WriteLine(GameConsole.Start(Console.Out));
        Console.WriteLine(GameConsole.Help);
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        string line;
        while (!GameConsole.quit && (line = input.ReadLine()) != null)
        {
            if (line.Trim() == "" || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            Console.WriteLine(GameConsole.Execute(line));
        }
    }
}
