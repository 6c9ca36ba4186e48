/*
 * Drives whole battles through console text commands and checks both the screen text that Game.Do
 * returns and the game state read from controllers and saved models. Most tests start with Fight,
 * which calls Game.Start and Game.Pack, runs an optional setup that adds owned expendables or
 * level records, then clicks PvE, phase 1, a level and one Car# per packed card before Start and a
 * 3-second wait. The card helpers find an AirController by its model id and build its console name
 * from its place among the found controllers, so that name belongs to the moment the helper is
 * called. Expected texts come through T, so they follow the localization data and not fixed
 * wording.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle's jobs, played from the console; "turn", "land" and "fly" do what physics would.
/// </summary>
public class BattleTests
{
    /// <summary>
    /// Tests compare against the looked-up value of a key, so they never depend on the literal
    /// wording behind it.
    /// </summary>
    static string T(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    /// <summary>
    /// A battle of phase 1 with these cars of the table (each picked at car select), after the setup.
    /// </summary>
    static string Fight(int level, int[] pack, Action setup = null)
    {
        Game.Start();
        Game.Pack(pack);
        // Setup runs after Game.Start and Game.Pack but before the first click, so any models it
        // adds are in place when the menus open.
        if (setup != null)
            setup();
        // One Car# click per packed card is added, numbered from 1: the pack {18, 38, 11, 1} gives
        // Car#1 to Car#4.
        var commands = new List<string> { "click PvE", "click Phase1", "click Level#" + level };
        for (int car = 1; car <= pack.Length; car++)
            commands.Add("click Car#" + car);
        commands.Add("click Start");
        // The caller gets the screen as it stands after this wait.
        commands.Add("wait 3");
        return Game.Do(commands.ToArray());
    }

    static Action Own(params int[] expendables)
    {
        // One ExpendableModel is added for each id, repeats included, so Own(1, 1) gives two with
        // id 1.
        return () => { foreach (int id in expendables) General.Add(new ExpendableModel { id = id }); };
    }

    /// <summary>
    /// Straight to the detect step, the player first, by the first-step booster.
    /// </summary>
    static string FightFromDetect(params int[] pack)
    {
        // Own(3) provides the expendable that StepPanel/First uses; the screen after the 5-second
        // wait is returned.
        Fight(1, pack, Own(3));
        return Game.Do("click StepPanel/First", "wait 5");
    }

    static AirController Card(int id)
    {
        // Linq's First throws InvalidOperationException when no card has the id.
        return UnityEngine.Object.FindObjectsOfType<AirController>().First(c => c.Model.id == id);
    }

    /// <summary>
    /// The console's name of the card of this car.
    /// </summary>
    static string Name(int id)
    {
        // The number is the card's index in the FindObjectsOfType array plus one, so index 0 gives
        // AirPrefab#1; an id that is not found makes FindIndex return -1 and the name AirPrefab#0.
        return "AirPrefab#" + (Array.FindIndex(UnityEngine.Object.FindObjectsOfType<AirController>(), c => c.Model.id == id) + 1);
    }

    static string Turn(int id)
    {
        // The name is built when this is called, not when the command runs, so Game.Do(Turn(18),
        // Turn(11), ...) fixes both names before either turn happens.
        return "turn " + Name(id) + " 250";
    }

    static string Land(int id)
    {
        // Built like Turn, with the name fixed at call time and no value after it.
        return "land " + Name(id);
    }

    static ProgressController Progress
    {
        // Game.Find runs again on each read, so after a new Fight this gives the current battle's
        // controller.
        get { return Game.Find<ProgressController>(); }
    }

    [Fact]
    public void FirstCardStandsAloneThenTheWholePackAndEachFlippedCardCountsForTheSideThatHitIt()
    {
        string screen = Fight(1, new[] { 21 });
        Assert.Contains("Cards: 1", screen);
        Assert.Contains("Welcome: " + T("STEP_BATTLE_WINDOW_DETECTED_DES"), screen);
        // Turning the lone card 21 on the detect step leaves the player to move (the YOU_STEP
        // text), and four cards are then on the table.
        screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(21), "wait 5");
        Assert.Contains("Cards: 4", screen);
        Assert.Contains("Welcome: " + T("STEP_BATTLE_WINDOW_YOU_STEP_DES"), screen);

        // 2 of 10 is at least EXTRA_MOVE percent: the player goes again.
        screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(20), "wait 5");
        Assert.Contains("YouWon: 1", screen);
        Assert.Contains("YouProgress: 20%", screen);
        Assert.False(Progress.CurrentEnemyStep);

        // Nothing won: the rival's step, ENEMY_STEP_TIME later.
        Game.Do("click StepPanel/Start", "swipe 0 300", "wait 5", "wait 0.5");
        Assert.True(Progress.CurrentEnemyStep);
        // At 5.5 seconds card 19 is still at rest, and one second later it is moving, so the
        // rival's strike falls within that second.
        Assert.Equal(Vector3.zero, Card(19).GetComponent<Rigidbody>().velocity);
        Game.Do("wait 1");
        Assert.NotEqual(Vector3.zero, Card(19).GetComponent<Rigidbody>().velocity);
        screen = Game.Do(Turn(19), "wait 5");
        Assert.Contains("RivalWon: 1", screen);
        Assert.Contains("RivalProgress: 20%", screen);
        // The player's earlier win is kept through the rival's step.
        Assert.Contains("YouWon: 1", screen);
    }

    [Fact]
    public void PlayerStrikesByArrowsAndByTheSilentVoice()
    {
        Fight(1, new[] { 21 });
        // Arrows leads to the DirectionPanel; stopping the direction and then hitting on the
        // PowerPanel ends the permission and sets card 21 moving.
        Assert.Contains("== DirectionPanel ==", Game.Do("click StepPanel/Arrows", "click StepPanel/Start"));
        Game.Do("wait 0.5", "click DirectionPanel/Stop", "wait 0.5", "click PowerPanel/Hit");
        Assert.False(Progress.PermissionStep);
        Assert.NotEqual(Vector3.zero, Card(21).GetComponent<Rigidbody>().velocity);

        // Fight calls Game.Start again, so this second battle does not start from the first one's
        // state.
        Fight(1, new[] { 21 });
        Game.Do("click StepPanel/Voice", "click StepPanel/Start", "click DirectionPanel/Stop", "click PowerPanel/Voice");
        // With no sound, the permission is still on right after the clicks and lapses within 3
        // seconds, and card 21 never moves.
        Assert.True(Progress.PermissionStep);
        Game.Do("wait 3");
        Assert.False(Progress.PermissionStep);
        Assert.Equal(Vector3.zero, Card(21).GetComponent<Rigidbody>().velocity);
    }

    [Fact]
    public void HeartSavesItsCardOnceThenItCounts()
    {
        FightFromDetect(12, 13, 1);
        string screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(12), "wait 5");
        Assert.Contains("Shower: " + T("SHOWER_SKILL_2"), screen);
        Assert.Contains("YouWon: 0", screen);
        // Nothing was won on the saved turn, so this next turn of card 12 falls in the rival's
        // step and counts for the rival.
        screen = Game.Do("wait 2", Turn(12), "wait 5");
        Assert.Contains("RivalWon: 1", screen);
    }

    [Fact]
    public void LeaderWinsTheCardsKnockedToTheFloor()
    {
        FightFromDetect(4, 13, 14);
        // Card 4 is turned and card 13 is landed; both count (YouWon: 2), while card 14, which
        // nothing touched, stays in the game.
        string screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(4), Land(13), "wait 5");
        Assert.Contains("Shower: " + T("SHOWER_SKILL_4"), screen);
        Assert.Contains("YouWon: 2", screen);
        Assert.True(Card(14).InGame);
    }

    [Fact]
    public void JokerTurnsOverTheCardsKnockedToTheFloor()
    {
        FightFromDetect(15, 13, 1);
        // Card 13 is turned and then landed, and card 1 is only landed; both count, after which 13
        // is back in the game and 1 is out.
        string screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(15), Turn(13), Land(13), Land(1), "wait 5");
        Assert.Contains("Shower: " + T("SHOWER_SKILL_5"), screen);
        Assert.Contains("YouWon: 2", screen);
        Assert.True(Card(13).InGame);
        Assert.False(Card(1).InGame);
    }

    [Fact]
    public void GambitGivesAFreeReplayAndShowsWhenItsCardWins()
    {
        string screen = Fight(1, new[] { 7, 13, 14 });
        // The pack holding card 7 sets Battle.Gambit, and Replay is offered although the setup
        // added no expendable.
        Assert.True(Battle.Gambit);
        Assert.Contains("[Replay]", screen);
        // On the detect step the strike turns whichever card is found first, named directly
        // instead of by id.
        Game.Do("click StepPanel/Start", "swipe 0 300", "turn AirPrefab#1 250", "wait 5");
        screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(7), "wait 5");
        Assert.Contains("Shower: " + T("SHOWER_SKILL_1"), screen);
        Assert.Contains("YouWon: 1", screen);
    }

    [Fact]
    public void OneDoublerCountsAndShowsOnceWhileTwoHoldTheirCardsOnTheColumnUntilBothLand()
    {
        FightFromDetect(18, 13, 1);
        string screen = Game.Do("click StepPanel/Start", "swipe 0 300", Turn(18), "wait 5");
        // A single doubler sets Doubles to 1, shows its skill once and adds one win.
        Assert.Equal(1, Battle.Doubles);
        Assert.Contains("Shower: " + T("SHOWER_SKILL_3"), screen);
        Assert.Contains("YouWon: 1", screen);

        // Levels 1 and 2 of phase 1 are on record before the level-3 fight, and expendable 3 is
        // owned for StepPanel/First.
        Fight(3, new[] { 18, 38, 11, 1 }, () =>
        {
            Level.Add(new LevelModel { phase = 1, level = 1, stars = 1 });
            Level.Add(new LevelModel { phase = 1, level = 2, stars = 1 });
            General.Add(new ExpendableModel { id = 3 });
        });
        Game.Do("click StepPanel/First", "wait 5", "click StepPanel/Start", "swipe 0 300");
        screen = Game.Do(Turn(18), Turn(11), "wait 5");
        // Two doublers turned together give Doubles 2, but only one win is counted and card 18
        // stays in the game.
        Assert.Equal(2, Battle.Doubles);
        Assert.Contains("Shower: " + T("SHOWER_SKILL_3"), screen);
        Assert.Contains("YouWon: 1", screen);
        Assert.True(Card(18).InGame);

        // Both off the deck: the turned one counts, here for the rival.
        screen = Game.Do("wait 3", Turn(18), Land(18), Land(38), "wait 5");
        Assert.Contains("RivalWon: 1", screen);
        // Card 18 leaves the game once both it and card 38 have landed.
        Assert.False(Card(18).InGame);
    }

    [Fact]
    public void StruckCardFlyingThroughTheWhiteZoneWinsThreeStars()
    {
        FightFromDetect(21);
        // AirPrefab#4 is named directly; after it flies through WhiteZone, 8 seconds of waits
        // bring up the win window.
        Game.Do("click StepPanel/Start", "swipe 0 300", "fly AirPrefab#4 WhiteZone", "wait 5", "wait 3");
        Assert.All(Game.Find<WinWindow>().stars, s => Assert.True(s.IsActive));
        // This one flight is enough for all the stars, and 3 is saved for level 1 of phase 1.
        Assert.Equal(3, Level.GetLevel(1, 1).stars);
    }

    [Fact]
    public void StruckCardFlyingThroughTheBlackZoneThrowsTheStepsCountAway()
    {
        FightFromDetect(21);
        // The turn of AirPrefab#4 is thrown away when AirPrefab#3 crosses BlackZone, so nothing is
        // won and every card of the level stays in the game.
        string screen = Game.Do("click StepPanel/Start", "swipe 0 300", "turn AirPrefab#4 250", "fly AirPrefab#3 BlackZone", "wait 5");
        Assert.Contains("YouWon: 0", screen);
        Assert.True(Game.Find<LevelController>().GetAirs().All(c => c.InGame));
    }

    [Fact]
    public void ColumnTurnsAndTheBrakeSlowsItForThePlayer()
    {
        Fight(1, new[] { 21 }, Own(2));
        Transform column = Game.Find<RotationPhysic>().transform;
        float start = column.eulerAngles.y;
        Frames.Run(1);
        // Adding 360 before taking the remainder makes a wrap read forward: going from 350 to 20
        // gives (20 - 350 + 360) % 360 = 30, not -330.
        float turned = (column.eulerAngles.y - start + 360) % 360;
        // 30 degrees over one Frames.Run(1) without the brake, checked to one decimal place.
        Assert.Equal(30, turned, 1);
        Game.Do("click LevelUI/Brake");
        start = column.eulerAngles.y;
        Frames.Run(1);
        // After Brake the same run turns the column 15 degrees, half of the earlier 30.
        Assert.Equal(15, (column.eulerAngles.y - start + 360) % 360, 1);
    }

    [Fact]
    public void BoostersEachSpendTheirExpendableAndHideWhenNoneIsLeft()
    {
        string screen = Fight(1, new[] { 21 }, Own(1, 1, 2, 3, 4));
        // The five expendables (1, 1, 2, 3, 4) bring up all five boosters.
        foreach (string booster in new[] { "[WeightAdd]", "[WeightRemove]", "[Brake]", "[Replay]", "[First]" })
            Assert.Contains(booster, screen);
        int power = Card(21).Model.power;
        Game.Do("click LevelUI/WeightAdd");
        // WeightAdd doubles card 21's power and WeightRemove restores it, so a power of 5 would
        // become 10 and then 5 again.
        Assert.Equal(power * 2, Card(21).Model.power);
        screen = Game.Do("wait 2", "click LevelUI/WeightRemove");
        Assert.Equal(power, Card(21).Model.power);
        // Once both weight boosters have been used, neither is offered any more.
        Assert.DoesNotContain("[WeightAdd]", screen);
        Assert.DoesNotContain("[WeightRemove]", screen);
        Assert.DoesNotContain("[Brake]", Game.Do("wait 2", "click LevelUI/Brake"));
        Assert.DoesNotContain("[Replay]", Game.Do("wait 2", "click LevelUI/Replay"));
        // Replay only sets useReplay here; StepPanel/First then still reaches the four-card table.
        Assert.True(Progress.useReplay);
        screen = Game.Do("click StepPanel/First", "wait 5");
        Assert.Contains("Cards: 4", screen);
        // Every expendable has been spent by the end.
        Assert.Empty(General.GetExpendables());
    }

    [Fact]
    public void ReplayedStepCountsNothingAndTheSameSideGoesAgain()
    {
        Fight(1, new[] { 21 }, Own(3, 4));
        Game.Do("click StepPanel/First", "wait 5");
        string screen = Game.Do("click LevelUI/Replay", "click StepPanel/Start", "swipe 0 300", Turn(20), "wait 5");
        // A replayed step that turns card 20 wins nothing and leaves the move with the player.
        Assert.Contains("YouWon: 0", screen);
        Assert.False(Progress.CurrentEnemyStep);
        Assert.True(Card(20).InGame);
        // Card 20 is back in the game and set upright again, at 90 degrees about x; rounding
        // absorbs float noise in the angle.
        Assert.Equal(90, Mathf.RoundToInt(Card(20).transform.eulerAngles.x));
    }

    [Fact]
    public void WonBattleShowsStarsAndCoinsSavesThemAndSendsTheRatingAndReplayPaysAgain()
    {
        Fight(1, new[] { 21 });
        // The detect strike turns card 21, and the next strike then turns all four cards on the
        // table.
        Game.Do("click StepPanel/Start", "swipe 0 300", Turn(21), "wait 5", "click StepPanel/Start", "swipe 0 300");
        string screen = Game.Do(Turn(21), Turn(20), Turn(19), Turn(10), "wait 5", "wait 2");
        Assert.Contains("Title: " + T("WIN_WINDOW_WIN_DES"), screen);
        Assert.Contains("Power: " + T("WIN_WINDOW_POWER_DES") + "10 / 10", screen);
        Assert.Contains("Coins: 4", screen);
        Assert.All(Game.Find<WinWindow>().stars, s => Assert.True(s.IsActive));
        Assert.Equal(3, Level.GetLevel(1, 1).stars);
        // 600 coins, as the lost-battle and training tests leave them, plus the 4 won here give
        // 604.
        Assert.Equal(604, LocalStorage.GetMyInfoUser().coins);
        // The rating service reports a pve_value of 3 for this user, the same as the stars won.
        Assert.Equal(3, (int)Game.Ask("rating", "info", new { user_id = General.GetId() })["pve_value"]);

        int energy = General.GetEnergy();
        screen = Game.Do("click WinWindow/Replay");
        // Replaying from the win window costs one energy and reloads Level_1_1 with one card on
        // the table.
        Assert.Equal(energy - 1, General.GetEnergy());
        Assert.Equal("Level_1_1", Application.loadedLevelName);
        Assert.Contains("Cards: 1", screen);
        Assert.Contains("== MainWindow ==", Game.Do("click LevelUI/Menu"));
    }

    [Fact]
    public void LostBattleShowsNoStarsAndSavesNothing()
    {
        Fight(1, new[] { 21 });
        // The player's own strike turns nothing, and the later turns come after waits that follow
        // the rival's steps.
        Game.Do("click StepPanel/Start", "swipe 0 300", "wait 5", "wait 2", Turn(21), "wait 5", "wait 2");
        string screen = Game.Do(Turn(21), Turn(20), "wait 5", "wait 2");
        Assert.Contains("Title: " + T("WIN_WINDOW_FALL_DES"), screen);
        Assert.Contains("Coins: 0", screen);
        Assert.All(Game.Find<WinWindow>().stars, s => Assert.False(s.IsActive));
        // A loss saves nothing: there is no record for level 1 of phase 1, and the coins stay at
        // 600.
        Assert.Null(Level.GetLevel(1, 1));
        Assert.Equal(600, General.GetCoins());
    }

    [Fact]
    public void TrainingHasNoRivalAndSavesNoStars()
    {
        Game.Start();
        string screen = Game.Do("click MainWindow/Training");
        // Training loads Level_2_0 with five cards and shows no rival line.
        Assert.Equal("Level_2_0", ScenesManager.CurScene);
        Assert.Contains("Title: " + T("TRAINING_NAME"), screen);
        Assert.Contains("Cards: 5", screen);
        Assert.DoesNotContain("Rival", screen);
        // The random training pack may hold a heart, which saves its card once: then a second round.
        for (int round = 0; round < 2 && !screen.Contains("== WinWindow =="); round++)
        {
            Game.Do("click StepPanel/Start", "swipe 0 300");
            foreach (AirController card in UnityEngine.Object.FindObjectsOfType<AirController>().Where(c => c.InGame))
                Game.Do(Turn(card.Model.id));
            screen = Game.Do("wait 5", "wait 2");
        }
        Assert.Contains("== WinWindow ==", screen);
        // No level is saved, and the coins stay at 600.
        Assert.Empty(Level.GetLevels());
        Assert.Equal(600, General.GetCoins());
    }

    [Fact]
    public void PvpBattleFightsTheRivalsPackUnderTheRivalsNameForThePvpRating()
    {
        string url = Game.NewServer();
        Game.Start(null, url);
        // The rival and card 22 are placed on a new server, and card 21 goes into the player's
        // pack.
        Game.Player(url, "Rival", 22);
        Game.Pack(21);
        string screen = Game.Do("click MainWindow/PvP", "slide Power 5", "click PvPWindow/Start", "click Car#1", "click Start", "wait 3");
        Assert.Contains("Title: " + T("STATISTIC_LEVEL_GAME_TYPE_2"), screen);
        Assert.Contains("RivalName: Rival", screen);
        Game.Do("click StepPanel/Start", "swipe 0 300", "turn AirPrefab#1 250", "wait 5", "click StepPanel/Start", "swipe 0 300");
        // Once both strikes are over, the table holds exactly cards 21 and 22; the ids are sorted
        // before the comparison.
        Assert.Equal(new[] { 21, 22 }, UnityEngine.Object.FindObjectsOfType<AirController>().Select(c => c.Model.id).OrderBy(id => id));
        Game.Do(Turn(21), Turn(22), "wait 5", "wait 2");
        // The rating is read from the same server, this time as pvp_value.
        Assert.Equal(3, (int)Game.Ask("rating", "info", new { user_id = General.GetId() }, url)["pvp_value"]);
    }

    [Fact]
    public void WonBossOfAFinishedPhaseShowsItsComicAndOpensItInTheInventory()
    {
        // Level 7 is fought with levels 1 to 6 of phase 1 on record and expendable 3 for
        // StepPanel/First.
        Fight(7, new[] { 41, 31, 21, 22 }, () =>
        {
            for (int level = 1; level <= 6; level++)
                Level.Add(new LevelModel { phase = 1, level = level, stars = 1 });
            General.Add(new ExpendableModel { id = 3 });
        });
        Game.Do("click StepPanel/First", "wait 5", "click StepPanel/Start", "swipe 0 300");
        // Every card found is turned, which wins the battle.
        foreach (AirController card in UnityEngine.Object.FindObjectsOfType<AirController>())
            Game.Do(Turn(card.Model.id));
        string screen = Game.Do("wait 5", "wait 2", "click WinWindow/Exit");
        Assert.Contains("== QuestMapWindow ==", screen);
        Assert.Contains("Title: " + T("COMICS_TITLE_1"), screen);
        Assert.Contains("Name: " + T("Comics_Level_1_7"), screen);
        // After the comic's 4 seconds, it is listed under Cartoon in the Inventory.
        Assert.Contains("[Comic] " + T("Comics_Level_1_7"), Game.Do("wait 4", "click QuestMapWindow/Back", "click Inventory", "click Cartoon"));
    }
}
