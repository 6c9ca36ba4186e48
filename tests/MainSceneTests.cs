/*
 * Plays the main scene's features from the console. Each test starts a new player with Game.Start,
 * sends click and wait commands through Game.Do, and reads the screen text, where a window shows
 * as "== Name ==" and a button as "[Name] label". State is also set directly through General and
 * Level and read back from the server with Game.Ask. Starting again with Game.Save restarts the
 * same player, which is how stored settings, progress and tutorial state are checked. T fetches a
 * localized text so expected labels follow the current language.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main scene's jobs, played from the console.
/// </summary>
public class MainSceneTests
{
    static string T(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirWindowsWhichReturnAndQuitEndsTheRun()
    {
        Game.Start();
        // Each entry holds a main menu button, the window it opens, and that window's button back
        // to the main window.
        foreach (string[] way in new[] { new[] { "PvE", "QuestMapWindow", "Back" }, new[] { "PvP", "PvPWindow", "Close" }, new[] { "Shop", "ShopWindow", "Close" },
            new[] { "Album", "AlbumWindow", "Back" }, new[] { "Rating", "RatingWindow", "Close" }, new[] { "Inventory", "InventoryWindow", "Close" } })
        {
            string screen = Game.Do("click MainWindow/" + way[0]);
            Assert.Contains("== " + way[1] + " ==", screen);
            Assert.DoesNotContain("== MainWindow ==", screen);
            Assert.Contains("== MainWindow ==", Game.Do("click " + way[1] + "/" + way[2]));
        }
        Game.Do("click Quit");
        Assert.True(GameConsole.quit);
    }

    [Fact]
    public void TopPanelFollowsTheProfileAndSendsANewStarCountAsThePveRating()
    {
        // A new player starts with 600 coins, 8/100 cars and weight 50.
        string screen = Game.Start();
        Assert.Contains("Coins: 600", screen);
        Assert.Contains("Cars: 8/100", screen);
        Assert.Contains("Weight: 50", screen);

        General.SetCoins(321);
        General.SetEnergy(5);
        General.Add(AirManager.Inst.CreateAirModel(General.GetPack()[0].id));
        Level.Add(new LevelModel { phase = 1, level = 1, stars = 2 });
        // A zero wait lets the panel pick up the changes. The extra copy makes 9 cars while weight
        // stays 50, and the two-star result shows as 2 stars and reaches the server as pve_value
        // 2.
        screen = Game.Do("wait 0");
        Assert.Contains("Coins: 321", screen);
        Assert.Contains("Cars: 9/100", screen);
        Assert.Contains("Weight: 50", screen);
        Assert.Contains("Stars: 2", screen);
        Assert.Equal(100, ((RectTransform)Game.Find<UpPanel>().energyProgress.transform).sizeDelta.x);
        Assert.Equal(2, (int)Game.Ask("rating", "info", new { user_id = General.GetId() })["pve_value"]);

        UpPanel panel = Game.Find<UpPanel>();
        // After being hidden and shown again, the panel still follows coin changes.
        panel.Hide();
        panel.Show(null);
        General.SetCoins(99);
        Assert.Contains("Coins: 99", Game.Do("wait 0"));
    }

    [Fact]
    public void EnergyComesBackByTheIntervalUpToTheCap()
    {
        Game.Start();
        double now = (DateTime.UtcNow - new DateTime(1970, 1, 1, 8, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        General.SetEnergy(0);
        // Going back two intervals and five seconds from empty gives 2 energy after one wait;
        // going back five intervals then tops out at ENERGY_START_CAPACITY.
        General.SetLastAddedEnergy(now - 2 * Settings.ENERGY_INTERVAL - 5);
        Game.Do("wait 1");
        Assert.Equal(2, General.GetEnergy());

        General.SetLastAddedEnergy(now - 5 * Settings.ENERGY_INTERVAL);
        Game.Do("wait 1");
        Assert.Equal(Settings.ENERGY_START_CAPACITY, General.GetEnergy());
    }

    [Fact]
    public void EnergyIsBoughtForCoinsAndRunningOutAtCarSelectOpensTheEnergyWindow()
    {
        Game.Start();
        General.SetCoins(400);
        // Offer 2 takes 300 of the 400 coins and brings energy to 22; offer 1 then changes
        // neither.
        Game.Do("click UpPanel/Energy", "click Offer#2");
        Assert.Equal(22, General.GetEnergy());
        Assert.Equal(100, General.GetCoins());
        Game.Do("click Offer#1");
        Assert.Equal(22, General.GetEnergy());
        Assert.Equal(100, General.GetCoins());

        General.SetEnergy(0);
        // With no energy, picking a car for level 1 opens the energy window.
        string screen = Game.Do("click EnergyWindow/Cancel", "click PvE", "click Phase1", "click Level#1", "click Car#4");
        Assert.Contains("== EnergyWindow ==", screen);
    }

    [Fact]
    public void QuestMapColoursEachPhaseByItsProgressAndALockedPhaseStaysShut()
    {
        Game.Start();
        for (int level = 1; level <= 7; level++)
            Level.Add(new LevelModel { phase = 1, level = level, stars = 3 });
        Level.Add(new LevelModel { phase = 2, level = 1, stars = 1 });

        // Restarting on the same save builds the map from the stored results. Phase 1, with all
        // seven levels at 3 stars, is complete; phase 2, with one level done, is in process; phase
        // 3 is ready; and phase 4 is locked, with its ring drawn at alpha 0.4.
        Game.Start(Game.Save);
        Game.Do("click PvE");
        QuestMapWindow quest = Game.Find<QuestMapWindow>();
        LevelFlag[] flags = UnityEngine.Object.FindObjectsOfType<LevelFlag>().OrderBy(f => f.numPhase).ToArray();
        Assert.Equal(quest.completeColor, flags[0].color);
        Assert.Equal(quest.processColor, flags[1].color);
        Assert.Equal(quest.readyColor, flags[2].color);
        Assert.Equal(quest.lockColor, flags[3].color);
        Assert.Equal(new Color(quest.lockColor.r, quest.lockColor.g, quest.lockColor.b, 0.4f), flags[3].three_1.color);

        // A locked phase keeps the map open, while a ready one opens level selection.
        Assert.Contains("== QuestMapWindow ==", Game.Do("click Phase4"));
        Assert.Contains("== SelectLevelWindow ==", Game.Do("click Phase3"));
    }

    [Fact]
    public void FirstLevelIsOpenAndTheNextOpensAfterAStar()
    {
        Game.Start();
        string screen = Game.Do("click PvE", "click Phase1");
        // Only level 1 is open at first; a locked level shows LEVEL_LOCKED before its number.
        Assert.Contains("[Level#1] 1", screen);
        Assert.Contains("[Level#2] " + T("LEVEL_LOCKED") + " 2", screen);

        Level.Add(new LevelModel { phase = 1, level = 1, stars = 2 });
        // Closing and reopening the phase redraws the list, so the two-star result opens level 2
        // and lights two of the three stars.
        screen = Game.Do("click SelectLevelWindow/Close", "click Phase1");
        Assert.Contains("[Level#2] 2", screen);
        Assert.Contains("[Level#3] " + T("LEVEL_LOCKED") + " 3", screen);
        Assert.Equal(new[] { 1f, 1f, 0f }, Game.Find<LevelSelectUIPrefab>().starsPanel.GetComponentsInChildren<Image>().Select(i => i.color.a));
        Assert.Contains("== SelectLevelWindow ==", Game.Do("click Level#3"));
    }

    [Fact]
    public void CarSelectStartsAtTheExactPowerPaysTheEnergyAndAsksForTheBattle()
    {
        Game.Start();
        string screen = Game.Do("click PvE", "click Phase1", "click Level#1");
        // Level 1 needs power 5. Car#1 alone gives 1, clicking it again drops it, Car#4 alone
        // gives 5 and enables Start, and adding Car#2 makes 7, which disables Start again.
        Assert.Contains("Power: 0 / 5", screen);
        Assert.Contains("[Start] Start (disabled)", Game.Do("click Car#1"));
        Assert.Contains("[Start] Start\n", Game.Do("click Car#1", "click Car#4").Replace("\r", ""));
        Assert.Contains("[Start] Start (disabled)", Game.Do("click Car#2"));
        // Car#2 is dropped to get back to exactly 5 before starting. The fourth car of
        // GetPack(true) is the one expected in the battle pack, wearing the selected card back.
        int car = General.GetPack(true)[3].id;
        Game.Do("click Car#2", "click Start", "click Start");
        Assert.Equal(11, General.GetEnergy());
        // Three seconds of waiting let the battle scene Level_1_1 load.
        Game.Do("wait 3");
        Assert.Equal("Level_1_1", ScenesManager.CurScene);
        Assert.Contains(Battle.Pack, a => a.id == car && a.shirt == General.GetSelectedShirtId());
    }

    [Fact]
    public void CardBackIsBoughtOnConfirmationAndLeavesTheShopList()
    {
        Game.Start();
        string screen = Game.Do("click Shop", "click CardBack#1", "click ConfirmWindow/Cancel");
        // Cancelling keeps all 600 coins.
        Assert.Equal(600, General.GetCoins());
        Assert.Contains("[CardBack#3] 500", screen);

        screen = Game.Do("click CardBack#1", "click ConfirmWindow/OK");
        // Confirming pays 500, gives ownership of card back 2 and takes it off the list, so the
        // entries after it move up one and CardBack#3 is gone.
        Assert.Equal(100, General.GetCoins());
        Assert.True(General.Has(new ShirtModel { id = 2 }));
        Assert.Contains("[CardBack#2] 500", screen);
        Assert.DoesNotContain("[CardBack#3]", screen);
    }

    [Fact]
    public void BoostersOpenThreeFiveAndSevenNewCarsIntoThePack()
    {
        Game.Start();
        General.SetCoins(3900);
        int cars = 8;
        for (int booster = 1; booster <= 3; booster++)
        {
            string screen = Game.Do("click MainWindow/Shop", "click Boost", "click Booster#" + booster, "click ConfirmWindow/OK");
            // Booster n opens 1 + 2n cars (3, 5 and 7), so the pack's amounts go 8, 11, 16, 23,
            // and the three boosters spend all 3900 coins.
            int opened = 1 + 2 * booster;
            Assert.Contains("== BoosterAirWindow ==", screen);
            Assert.Contains("[Car#" + opened + "]", screen);
            Assert.DoesNotContain("[Car#" + (opened + 1) + "]", screen);
            Assert.Equal(cars += opened, General.GetPack().Sum(a => a.amount));
            Game.Do("click BoosterAirWindow/Close");
        }
        Assert.Equal(0, General.GetCoins());
    }

    [Fact]
    public void ExpendableIsBoughtAndThenOwned()
    {
        Game.Start();
        string screen = Game.Do("click Shop", "click Expendable");
        // Item 1 shows EXPENDABLE_DES_2 at 50 coins; buying it leaves 550 coins and lists it once
        // in the inventory.
        Assert.Contains("[Item#1] " + T("EXPENDABLE_DES_2") + " 50", screen);
        Game.Do("click Item#1", "click ConfirmWindow/OK");
        Assert.Equal(550, General.GetCoins());
        Assert.True(General.Has(new ExpendableModel { id = 2 }));
        Assert.Contains("[Item] " + T("EXPENDABLE_DES_2") + " x1", Game.Do("click ShopWindow/Close", "click Inventory", "click Expend"));
    }

    [Fact]
    public void CoinPacksAreListedWithLocalPricesAndBoughtOnlyWhenTheStoreAnswersPaid()
    {
        Game.Start();
        string screen = Game.Do("click Shop", "click BuyItems");
        int[] coins = { 330, 1000, 3000, 9000, 27000, 81000 };
        int[] prices = { 1, 2, 5, 10, 15, 26 };
        // Each pack lists its coins in N0 format with group separators, then its price through
        // PURCHASE_TEXT. The line end is matched after carriage returns are dropped.
        for (int pack = 0; pack < 6; pack++)
            Assert.Contains("[CoinPack#" + (pack + 1) + "] " + coins[pack].ToString("N0") + " " + string.Format(T("PURCHASE_TEXT"), prices[pack]) + "\n", screen.Replace("\r", ""));

        Game.Do("click CoinPack#6");
        // The click only sends the product id to the store. Coins stay at 600 until the store
        // answers paid, after which pack 2 adds 1000 for 1600.
        Assert.Equal("coin_package_6", Billing.Store.LastRequest);
        Assert.Equal(600, General.GetCoins());
        Billing.Store.AnswerPaid(true);
        Game.Do("click CoinPack#2");
        Assert.Equal(1600, General.GetCoins());
    }

    [Fact]
    public void TooFewCoinsTurnTheShopToTheCoinTab()
    {
        Game.Start();
        General.SetCoins(100);
        string screen = Game.Do("click Shop", "click Boost", "click Booster#1");
        // With 100 coins the booster cannot be bought, so no confirmation opens; instead the shop
        // shows its coin tab, whose own button is disabled.
        Assert.Contains("[BuyItems] " + T("SHOP_COINS") + " (disabled)", screen);
        Assert.Contains("[CoinPack#6]", screen);
        Assert.DoesNotContain("ConfirmWindow", screen);
    }

    [Fact]
    public void AlbumLightsOwnedCarsAndAnOwnedCarOpensItsInfoCard()
    {
        Game.Start();
        AirModel owned = General.GetPack()[0];
        Game.Do("click Album");
        AirAlbumUIPrefab[] cards = UnityEngine.Object.FindObjectsOfType<AirAlbumUIPrefab>();
        // The album opens on group 1, with an owned car's Shade hidden and an unowned car's Shade
        // shown.
        Assert.All(cards.Where(c => c.Model != null), c => Assert.Equal(1, c.Model.group));
        int mine = Array.FindIndex(cards, c => c.Model != null && c.Model.id == owned.id);
        int other = Array.FindIndex(cards, c => c.Model != null && !General.Has(c.Model));
        Assert.False(cards[mine].GetComponentsInChildren<Image>().First(i => i.name == "Shade").enabled);
        Assert.True(cards[other].GetComponentsInChildren<Image>().First(i => i.name == "Shade").enabled);

        // Only an owned car opens the info card. Its name and year come from the car's des entry
        // in cars.json, found at index id - 1.
        Assert.DoesNotContain("== InfoWindow ==", Game.Do("click Car#" + (other + 1)));
        string screen = Game.Do("click Car#" + (mine + 1));
        JsonNode table = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets/Resources/cars.json")))[owned.id - 1]["des"];
        Assert.Contains("Name: " + string.Format(T("INFO_WINDOW_DES_NAME"), (string)table["name"]), screen);
        Assert.Contains("Year: " + string.Format(T("INFO_WINDOW_DES_YEAR"), (int)table["year"]), screen);

        Game.Do("click InfoWindow/Close", "click Group3");
        // Group3 refills the cards with group 3 cars.
        Assert.All(UnityEngine.Object.FindObjectsOfType<AirAlbumUIPrefab>().Where(c => c.Model != null), c => Assert.Equal(3, c.Model.group));
    }

    [Fact]
    public void InventoryListsRepeatsSellsForATenthOwnsItemsDressesThePackAndShowsOpenedComics()
    {
        // A server of its own keeps other tests' players out of the rival's battle search.
        Game.Start(null, Game.NewServer());
        AirModel first = General.GetPack()[0];
        General.Add(AirManager.Inst.CreateAirModel(first.id));
        Assert.Contains("[Car] x 2 " + first.power, Game.Do("click Inventory"));

        Game.Do("click Sell", "click Car#1", "click ConfirmWindow/OK");
        // Selling one of the two copies pays a tenth of the cost (e.g. 10 for a car costing 100)
        // and leaves one copy.
        Assert.Equal(600 + first.cost / 10, General.GetCoins());
        Assert.Equal(1, General.GetPack()[0].amount);

        General.Add(new ExpendableModel { id = 4 });
        Assert.Contains("[Item] " + T("EXPENDABLE_DES_4") + " x1", Game.Do("click Expend"));

        General.Add(new ShirtModel { id = 3 });
        // Choosing card back 3 selects it and dresses every pack car; the pack saved to the server
        // then carries shirt 3, as the rival's search shows.
        Game.Do("click Custom", "click CardBack#2");
        Assert.Equal(3, General.GetSelectedShirtId());
        Assert.All(General.GetPack(), a => Assert.Equal(3, a.shirt));
        string rival = Game.Player(Game.Url, "Rival");
        Assert.Contains("!shirt!:3", (string)Game.Ask("battle", "find", new { user_id = rival, from_strength = 1, to_strength = 1000 }, Game.Url)["pack_value"]);

        // Comic flags live in PlayerPrefs: with comic 3 marked open, its Comics_Level_3_7 text is
        // listed.
        PlayerPrefs.SetInt("CartoonOpen1", 0);
        PlayerPrefs.SetInt("CartoonOpen3", 1);
        Assert.Contains("[Comic] " + T("Comics_Level_3_7"), Game.Do("click Cartoon"));
    }

    [Fact]
    public void SettingsSwitchSoundMusicAndTutorialAndAreKeptForTheNextStart()
    {
        Game.Start();
        Game.Do("click SettingsOpen", "click Sound", "click Music");
        CanvasGroup[] marks = Game.Find<SettingsController>().GetComponentsInChildren<CanvasGroup>();
        // Both switches have been clicked: the Sound mark shows at alpha 1 and the looping music
        // source is silent.
        Assert.Equal(1, marks.First(g => g.name == "Sound").alpha);
        Assert.Equal(0, SoundManager.Inst.GetComponents<AudioSource>().First(s => s.loop).volume);

        Game.Start(Game.Save);
        // Both choices survive the restart. The tutorial stays on until switched off, after which
        // the next start shows no main tip.
        Assert.False(UserSettings.SoundEnable);
        Assert.False(UserSettings.MusicEnable);
        Assert.Equal(0, SoundManager.Inst.GetComponents<AudioSource>().First(s => s.loop).volume);
        Assert.True(TutorialManager.Enable);
        Game.Do("click SettingsOpen", "click Tutorial");
        Assert.False(TutorialManager.Enable);

        Assert.DoesNotContain("MainTip", Game.Start(Game.Save));
    }

    [Fact]
    public void TutorialChainsTheMainPanelsOnceAndOpensEachWindowsPanel()
    {
        string screen = Game.Start();
        // Next steps through the three main tips and then closes them; the quest map brings its
        // own tip.
        for (int tip = 1; tip <= 3; tip++)
        {
            Assert.Contains(T("TUTORIAL_MAIN_" + tip), screen);
            screen = Game.Do("click Tutorial/Next");
        }
        Assert.DoesNotContain("MainTip", screen);
        Assert.Contains(T("TUTORIAL_QUESTMAP"), Game.Do("click PvE"));

        // Neither reloading the main scene nor restarting on the save shows the main tips again.
        ScenesManager.LoadScene(ScenesManager.MAIN_SCENE);
        Frames.Settle();
        Assert.DoesNotContain("MainTip", GameConsole.Screen());
        Assert.DoesNotContain("MainTip", Game.Start(Game.Save));
    }

    [Fact]
    public void WindowLabelsAreTranslatedWhenTheWindowOpens()
    {
        Game.Start();
        Text title = Game.Find<MainWindow>().shopWindow.GetComponentsInChildren<Text>(true).First(t => t.name == "Title");
        // The title holds its key between @ signs until the window opens, and then it is
        // translated.
        Assert.Equal("@SHOP_TITLE@", title.text);
        Game.Do("click Shop");
        Assert.Equal(T("SHOP_TITLE"), title.text);
    }

    [Fact]
    public void ClicksSoundOnPooledSourcesAndEachScreenHasItsMusic()
    {
        Game.Start();
        SoundManager sound = SoundManager.Inst;
        Game.Do("click SettingsOpen");
        // The click plays on one of SoundManager's sources while the looping source plays menu
        // music.
        Assert.Contains(sound.GetComponents<AudioSource>(), s => s.clip == sound.buttonClickSound && s.isPlaying);
        Assert.Equal(sound.menuMusic, sound.GetComponents<AudioSource>().First(s => s.loop).clip);

        Game.Do("wait 2");
        // After two seconds the click has ended, and the next click adds no source, so the count
        // stays the same.
        int sources = sound.GetComponents<AudioSource>().Length;
        Game.Do("click SettingsClose");
        Assert.Equal(sources, sound.GetComponents<AudioSource>().Length);

        Game.Do("click Shop");
        // Shop music plays in the shop, and menu music plays again after closing it.
        Assert.Equal(sound.shopMusic, sound.GetComponents<AudioSource>().First(s => s.loop).clip);
        Game.Do("click ShopWindow/Close");
        Assert.Equal(sound.menuMusic, sound.GetComponents<AudioSource>().First(s => s.loop).clip);

        Game.Do("click PvE", "click Phase1", "click Level#1", "click Car#4", "click Start", "wait 3");
        // In the battle scene the level music loops on the main camera's source.
        Assert.Equal(SoundManager.Inst.levelMusic_1, Camera.main.GetComponents<AudioSource>().First(s => s.loop).clip);
    }
}
