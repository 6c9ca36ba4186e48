// Stand-in for the game's server: the user/pack/battle/rating JSON API, kept in memory, over HttpListener.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
    private sealed class User
    {
        public string Id;
        public long Order;
        public string Name = "";
        public int Coins, Wins, Losses;
        public string PackValue;
        public int PackStrength;
        public Dictionary<string, int> Ratings = new Dictionary<string, int>();
    }

    private sealed class Failure : Exception
    {
        public readonly int Code;

        public Failure(int code, string message)
            : base(message)
        {
            Code = code;
        }
    }

    // Error codes sent back in {"error": {"code", "message"}}.
    private const int BadRequest = 1, UnknownMethod = 2, UnknownUser = 3, NoOpponent = 4;

    private readonly object gate = new object();
    private readonly Dictionary<string, User> users = new Dictionary<string, User>();
    private readonly Random random = new Random();
    private long registered;
    private HttpListener listener;
    private Thread thread;
    private string rootPath;

    public void Start(string prefix)
    {
        if (!prefix.EndsWith("/"))
        {
            prefix += "/";
        }
        rootPath = prefix.Substring(prefix.IndexOf('/', prefix.IndexOf("://") + 3));
        listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        HttpListener serving = listener;
        thread = new Thread(() => Serve(serving)) { IsBackground = true, Name = "GameServer" };
        thread.Start();
    }

    public void Stop()
    {
        if (listener == null)
        {
            return;
        }
        listener.Close();
        thread.Join();
        listener = null;
        thread = null;
    }

    private void Serve(HttpListener serving)
    {
        while (true)
        {
            HttpListenerContext context;
            try
            {
                context = serving.GetContext();
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
            {
                return;
            }
            try
            {
                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                bool post = context.Request.HttpMethod == "POST" && context.Request.Url.AbsolutePath == rootPath;
                byte[] answer = Encoding.UTF8.GetBytes(Handle(post ? body : null).ToJsonString());
                context.Response.StatusCode = 200;
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.ContentLength64 = answer.Length;
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
            catch (Exception e) when (e is HttpListenerException || e is IOException || e is ObjectDisposedException)
            {
                // The client went away; serve the next one.
            }
        }
    }

    // Answers one request body (null when it was not a POST to the root path).
    private JsonObject Handle(string body)
    {
        try
        {
            if (body == null)
            {
                throw new Failure(BadRequest, "send a POST to " + rootPath);
            }
            JsonObject request;
            try
            {
                request = JsonNode.Parse(body) as JsonObject;
            }
            catch (JsonException)
            {
                request = null;
            }
            if (request == null)
            {
                throw new Failure(BadRequest, "the body must be a JSON object");
            }
            string route = Text(request, "controller") + "/" + Text(request, "method");
            JsonObject data = request["data"] as JsonObject;
            lock (gate)
            {
                return new JsonObject { ["result"] = Dispatch(route, data) };
            }
        }
        catch (Failure failure)
        {
            return new JsonObject { ["error"] = new JsonObject { ["code"] = failure.Code, ["message"] = failure.Message } };
        }
    }

    private JsonNode Dispatch(string route, JsonObject data)
    {
        switch (route)
        {
            case "user/registration":
            {
                User created = new User { Id = Guid.NewGuid().ToString("N"), Order = ++registered };
                users.Add(created.Id, created);
                return created.Id;
            }
            case "user/info":
                return Describe(Find(data));
            case "user/update":
            {
                User user = Find(data);
                string name = Text(data, "name");
                int coins = Number(data, "coins");
                int wins = Number(data, "wins");
                int losses = Number(data, "losses");
                user.Name = name;
                user.Coins = coins;
                user.Wins = wins;
                user.Losses = losses;
                return Describe(user);
            }
            case "pack/save":
            {
                User user = Find(data);
                int strength = Number(data, "strength");
                user.PackValue = Text(data, "value");
                user.PackStrength = strength;
                return true;
            }
            case "battle/find":
            {
                User user = Find(data);
                int from = Number(data, "from_strength");
                int to = Number(data, "to_strength");
                List<User> rivals = users.Values
                    .Where(u => u != user && u.PackValue != null && u.PackStrength >= from && u.PackStrength <= to)
                    .ToList();
                if (rivals.Count == 0)
                {
                    throw new Failure(NoOpponent, "no opponent with a pack of strength " + from + " to " + to);
                }
                User rival = rivals[random.Next(rivals.Count)];
                return new JsonObject { ["user_name"] = rival.Name, ["pack_value"] = rival.PackValue };
            }
            case "rating/insert":
            {
                User user = Find(data);
                string type = Text(data, "type");
                user.Ratings[type] = Number(data, "value");
                return true;
            }
            case "rating/info":
            {
                User user = Find(data);
                return new JsonObject
                {
                    ["pvp_value"] = user.Ratings.GetValueOrDefault("pvp"),
                    ["pve_value"] = user.Ratings.GetValueOrDefault("pve"),
                };
            }
            case "rating/top20":
            {
                string type = Text(data, "type");
                IEnumerable<JsonNode> top = users.Values
                    .Where(u => u.Ratings.ContainsKey(type))
                    .OrderByDescending(u => u.Ratings[type])
                    .ThenBy(u => u.Order)
                    .Take(20)
                    .Select(u => (JsonNode)new JsonObject { ["user_id"] = u.Id, ["value"] = u.Ratings[type] });
                return new JsonArray(top.ToArray());
            }
            default:
                throw new Failure(UnknownMethod, "unknown method " + route);
        }
    }

    private User Find(JsonObject data)
    {
        JsonValue value = data?["user_id"] as JsonValue;
        string id = value?.GetValueKind() == JsonValueKind.String ? value.GetValue<string>() : null;
        User user;
        if (id == null || !users.TryGetValue(id, out user))
        {
            throw new Failure(UnknownUser, id == null ? "user_id is missing" : "unknown user " + id);
        }
        return user;
    }

    private static JsonObject Describe(User user)
    {
        return new JsonObject
        {
            ["user_id"] = user.Id,
            ["name"] = user.Name,
            ["coins"] = user.Coins,
            ["wins"] = user.Wins,
            ["losses"] = user.Losses,
        };
    }

    private static string Text(JsonObject obj, string key)
    {
        JsonValue value = obj?[key] as JsonValue;
        if (value == null || value.GetValueKind() != JsonValueKind.String)
        {
            throw new Failure(BadRequest, key + " must be a string");
        }
        return value.GetValue<string>();
    }

    private static int Number(JsonObject obj, string key)
    {
        JsonValue value = obj?[key] as JsonValue;
        int number;
        if (value == null || !value.TryGetValue(out number))
        {
            throw new Failure(BadRequest, key + " must be an integer");
        }
        return number;
    }
}
