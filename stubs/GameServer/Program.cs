// Stand-in for the game server's host process: serves GameServer until the process is stopped.
using System;
using System.Threading;

internal static class Program
{
    private static void Main(string[] args)
    {
        string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8085/";
        GameServer server = new GameServer();
        server.Start(prefix);
        Console.WriteLine("Game server listening on " + prefix + " (Ctrl+C stops it)");

        ManualResetEventSlim stopped = new ManualResetEventSlim();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stopped.Set();
        };
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => stopped.Set();
        stopped.Wait();
        server.Stop();
    }
}
