/*
 * Exercises the jobs that reach the game server: registration, the name prompt, the PvP ping and
 * rival search, and the rating lists. Tests start against a fresh server from Game.NewServer and
 * seed players and ratings through Game.Player and Game.Ask, or start against Game.NoServer or an
 * unreachable address. Game.Start(Game.Save) restarts while keeping the saved profile.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The jobs that talk to the game server's stand-in.
/// </summary>
public class ServerTests
{
    /// <summary>
    /// Reads texts through the loaded language, so the expected strings match whichever language is
    /// active.
    /// </summary>
    static string T(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    /// <summary>
    /// Registers a named player on the server at url and inserts one pve and one pvp rating row for
    /// its id.
    /// </summary>
    static void Rated(string url, string name, int pve, int pvp)
    {
        string id = Game.Player(url, name);
        Game.Ask("rating", "insert", new { user_id = id, type = "pve", value = pve }, url);
        Game.Ask("rating", "insert", new { user_id = id, type = "pvp", value = pvp }, url);
    }

    [Fact]
    public void RegistrationKeepsTheServersIdAndAFailedOneTriesAgainAtTheNextStart()
    {
        // With no server, registration fails and no id is kept; the next start with the saved
        // profile registers and stores the id the server returned.
        Game.Start(null, Game.NoServer);
        Assert.Null(General.GetId());

        Game.Start(Game.Save);
        string id = General.GetId();
        Assert.Equal(id, (string)Game.Ask("user", "info", new { user_id = id })["user_id"]);
        Game.Start(Game.Save);
        Assert.Equal(id, General.GetId());
    }

    [Fact]
    public void NameIsAskedWhileTheServerHasNoneAndAnEmptyOneIsNotSent()
    {
        Game.Start();
        // The second start keeps the profile, so the server has this user with no name yet and the
        // game asks for one.
        string screen = Game.Start(Game.Save);
        Assert.Contains("Info: " + T("SET_NAME"), screen);

        // OK with an empty field leaves the window open, and the server name stays empty.
        Assert.Contains("== RegWindow ==", Game.Do("click RegWindow/OK"));
        Assert.Equal("", (string)Game.Ask("user", "info", new { user_id = General.GetId() })["name"]);
        Game.Do("type Name Bob", "click RegWindow/OK");
        Assert.Equal("Bob", (string)Game.Ask("user", "info", new { user_id = General.GetId() })["name"]);
        Assert.DoesNotContain("== RegWindow ==", Game.Do("wait 1"));

        Assert.DoesNotContain("== RegWindow ==", Game.Start(Game.Save));
    }

    [Fact]
    public void PvpIsOpenOnlyWhenThePingIsAnswered()
    {
        Assert.Contains("[PvP] " + T("MAIN_PVP") + "\n", Game.Start().Replace("\r", ""));
        // The .invalid domain never resolves, so the ping fails and the PvP button shows as
        // disabled.
        Assert.Contains("[PvP] " + T("MAIN_PVP") + " (disabled)", Game.Start(null, "http://no-reply.invalid:8085/"));
    }

    [Fact]
    public void PvpFindsARivalsPackInRangeForCarSelectAndSaysWhenThereIsNone()
    {
        string url = Game.NewServer();
        Game.Start(null, url);
        Game.Player(url, "Rival", 31, 32, 33);

        // The rival's pack is ids 31 to 33; a power of 20 finds no match, while 30 opens car
        // select against Rival.
        string screen = Game.Do("click MainWindow/PvP", "slide Power 20", "click PvPWindow/Start");
        Assert.Contains("Error: " + T("PVP_NOT_FOUND"), screen);

        screen = Game.Do("slide Power 30", "click PvPWindow/Start");
        Assert.Contains("== SelectAirWindow ==", screen);
        Assert.Contains("Power: 0 / 30", screen);
        Assert.Equal("Rival", Names.Enemy);
        // Picking three cars and starting carries the pvp flag and the rival's three ids into the
        // battle config.
        Game.Do("click Car#8", "click Car#6", "click Car#4", "click Start", "wait 3");
        Assert.True(Battle.levelCfg.isPvp);
        Assert.Equal(new[] { 31, 32, 33 }, Battle.levelCfg.enemyPack.Select(a => a.id).OrderBy(id => id));
    }

    [Fact]
    public void PvpSearchAnsweredWithAnEmptyBodySaysItFoundNone()
    {
        // A server on loopback that answers every request with an empty body and no error.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        // Port 0 lets the system pick a free port, which is released so HttpListener can bind it.
        probe.Start();
        string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
        probe.Stop();
        var empty = new HttpListener();
        empty.Prefixes.Add(url);
        empty.Start();
        // Closes each response at once, so every request gets an empty body; the loop runs for the
        // life of the test process.
        Task.Run(() => { while (true) empty.GetContext().Response.Close(); });

        Game.Start(null, url);
        string screen = Game.Do("click MainWindow/PvP", "slide Power 20", "click PvPWindow/Start");
        Assert.Contains("Error: " + T("PVP_NOT_FOUND"), screen);
    }

    [Fact]
    public void RatingListsPveThenPvpTopsWithNamesAndMarksTheOwnRow()
    {
        string url = Game.NewServer();
        Rated(url, "Alice", 40, 7);
        Rated(url, "Bob", 30, 0);
        Game.Start(null, url);
        // A finished level with 3 stars gives the own player a pve score of 3, listed third after
        // Alice with 40 and Bob with 30.
        Level.Add(new LevelModel { phase = 1, level = 1, stars = 3 });

        string screen = Game.Do("click Rating").Replace("\r", "");
        Assert.Contains("Title: " + T("PVE") + "\nPosition: 1.\nPlayer: Alice: 40\nPosition: 2.\nPlayer: Bob: 30\nPosition: 3.\n", screen);
        Assert.Contains("Title: " + T("PVP") + "\nPosition: 1.\nPlayer: Alice: 7\nPosition: 2.\nPlayer: Bob: 0\n", screen);
        // The third rating item is the own row: its value ends in 3 and takes the highlight
        // colour.
        Text own = UnityEngine.Object.FindObjectsOfType<RatingItemUIPrefab>()[2].valueText;
        Assert.EndsWith(": 3", own.text);
        Assert.Equal(new Color(47f / 255, 1, 165f / 255), own.color);

        // Without a server, the rating window lists no positions.
        screen = Game.Start(null, Game.NoServer);
        Assert.DoesNotContain("Position", Game.Do("click Rating"));
    }
}
