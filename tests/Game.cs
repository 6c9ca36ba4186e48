using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// The game started as a player starts it: as in a new process (every static of the game, the engine, the libraries
/// and the example back to its first value), the example's scenes from scene 0, then console commands.
/// </summary>
static class Game
{
    public static string Save;
    public static StringWriter Log;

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
    public static string Start(string save = null, string server = "http://127.0.0.1:1")
    {
        Reset();
        Save = save ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Save);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server);
        Log = new StringWriter();
        return GameConsole.Start(Log);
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
