/*
 * Covers the start sequence: loading the art with the progress bar, making and reloading the
 * profile, and the intro cartoon. Each test calls Game.Start and reads the resulting screen text,
 * the log or the loader's lists.
 */
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 1 to 3: the start, the profile, the intro cartoon.
/// </summary>
public class StartTests
{
    [Fact]
    public void StartLoadsAllArtWithTheBarThenThePreloaderThenMain()
    {
        string screen = Game.Start();

        string log = Game.Log.ToString();
        // 100% must appear before the last 0%, so the bar fills once and then starts again from 0.
        Assert.True(log.IndexOf("Loading... 100%") >= 0 && log.IndexOf("Loading... 100%") < log.LastIndexOf("Loading... 0%"), log);
        AssetBundleUnload loader = AssetBundleUnload.Instance;
        Assert.Equal(100, loader.List.Count);
        // 100 cards plus the other loaded lists and one more come to 143.
        Assert.Equal(143, loader.List.Count + loader.SoundList.Count + loader.ComicsList.Count + loader.CartoonsList.Count + loader.ShirtList.Count
            + loader.BoostsList.Count + loader.ExpendablesList.Count + loader.WindowsList.Count + 1);
        Assert.Equal("37", loader.GetCardByName(37).name);
        Assert.Equal("menu", loader.GetSoundById(8).name);
        Assert.Equal("Main", Application.loadedLevelName);
        Assert.Contains("[PvE] Quest", screen);
    }

    [Fact]
    public void FirstStartMakesTheProfileAndTheNextStartLoadsIt()
    {
        string screen = Game.Start();
        Assert.Contains("Coins: 600", screen);
        Assert.Equal(12, General.GetEnergy());
        // A new profile holds 600 coins, 12 energy and eight cars of power 1 to 15.
        Assert.Equal(new[] { 1, 2, 2, 5, 5, 10, 10, 15 }, General.GetPack().Select(a => a.power));
        int[] pack = General.GetPack().Select(a => a.id).ToArray();
        General.SetCoins(450);

        screen = Game.Start(Game.Save);
        Assert.Contains("Coins: 450", screen);
        Assert.Equal(pack, General.GetPack().Select(a => a.id));
    }

    [Fact]
    public void IntroCartoonPagesOnAtTheStartAndSkips()
    {
        string screen = Game.Start();
        // There are six pages, with captions CARTOON_0 to CARTOON_5, and the sixth Next closes the
        // window.
        for (int page = 0; page < 6; page++)
        {
            Assert.Contains("Caption: " + LanguageManager.Instance.GetTextValue("CARTOON_" + page), screen);
            screen = Game.Do("click CartoonWindow/Next");
        }
        Assert.DoesNotContain("CartoonWindow", screen);

        // Reloading the main scene by hand does not replay the cartoon, but a fresh start does,
        // and Skip closes it at once.
        ScenesManager.LoadScene(ScenesManager.MAIN_SCENE);
        Frames.Settle();
        Assert.DoesNotContain("CartoonWindow", GameConsole.Screen());

        Assert.Contains("CartoonWindow", Game.Start());
        Assert.DoesNotContain("CartoonWindow", Game.Do("click CartoonWindow/Skip"));
    }
}
