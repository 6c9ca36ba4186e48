using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// The game started as a player starts it: as in a new process (every static of the game, the engine, the libraries
/// and the example back to its first value), the example's scenes from scene 0, then console commands.
/// </summary>
static class Game
{
    public const string NoServer = "http://127.0.0.1:1";

    public static string Save;
    public static string Url;
    public static StringWriter Log;

    static string server;

    /// <summary>
    /// The game server's stand-in that most tests share.
    /// </summary>
    public static string Server
    {
        get { return server ?? (server = NewServer()); }
    }

    /// <summary>
    /// Another stand-in of the game server, on a free loopback port, for a test that needs one of its own.
    /// </summary>
    public static string NewServer()
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        new GameServer().Start(url);
        return url;
    }

    static Dictionary<FieldInfo, object> firstValues = new Dictionary<FieldInfo, object>();

    [ModuleInitializer]
    internal static void RecordFirstValues()
    {
        foreach (Type type in new[] { typeof(General), typeof(UnityEngine.Object), typeof(SimpleJSON.JSON), typeof(GameConsole) }.SelectMany(t => t.Assembly.GetTypes()))
        {
            if (type.ContainsGenericParameters)
                continue;
            RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!field.IsLiteral && !field.IsInitOnly)
                    firstValues[field] = field.GetValue(null);
        }
    }

    /// <summary>
    /// Collections come back new with their first contents; other values as they were.
    /// </summary>
    public static void Reset()
    {
        foreach (KeyValuePair<FieldInfo, object> pair in firstValues)
        {
            object value = pair.Value;
            if (value is Array)
                value = ((Array)value).Clone();
            else if (value is IList || value is IDictionary)
                value = Activator.CreateInstance(value.GetType(), value);
            pair.Key.SetValue(null, value);
        }
    }

    /// <summary>
    /// A new save folder unless one is given (the next start of the same player).
    /// </summary>
    public static string Start(string save = null, string url = null)
    {
        Reset();
        Save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Save);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", Url = url ?? Server);
        Log = new StringWriter();
        return GameConsole.Start(Log);
    }

    /// <summary>
    /// Asks the server stand-in directly, as another client would; its "result".
    /// </summary>
    public static JsonNode Ask(string controller, string method, object data, string url = null)
    {
        using (var client = new HttpClient())
        {
            string body = JsonSerializer.Serialize(new { controller, method, data });
            HttpResponseMessage answer = client.PostAsync(url ?? Server, new StringContent(body)).Result;
            return JsonNode.Parse(answer.Content.ReadAsStringAsync().Result)["result"];
        }
    }

    /// <summary>
    /// Another player on that server, with this name and, if given, these cars saved as the game saves a pack.
    /// </summary>
    public static string Player(string url, string name, params int[] pack)
    {
        string id = (string)Ask("user", "registration", 0, url);
        Ask("user", "update", new { user_id = id, name, coins = 0, wins = 0, losses = 0 }, url);
        if (pack.Length > 0)
        {
            var save = new PackSaveRequest(pack.Select(car => AirManager.Inst.CreateAirModel(car)).ToArray());
            Ask("pack", "save", new { user_id = id, save.strength, save.value }, url);
        }
        return id;
    }

    /// <summary>
    /// Makes the player's pack these cars of the table.
    /// </summary>
    public static void Pack(params int[] ids)
    {
        foreach (AirModel car in General.GetPack().ToArray())
            while (General.Has(car))
                General.Remove(car);
        General.Add(ids.Select(id => AirManager.Inst.CreateAirModel(id)).ToArray());
    }

    public static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectsOfType<T>()[0];
    }

    /// <summary>
    /// Runs the commands in turn; the screen after the last.
    /// </summary>
    public static string Do(params string[] commands)
    {
        string screen = null;
        foreach (string command in commands)
            screen = GameConsole.Execute(command);
        return screen;
    }
}
