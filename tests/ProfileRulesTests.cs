/*
 * Checks profile rules that need no frames: buying energy, affordability checks with their
 * shortfall events, selling from the pack, win coins, and which saved profiles load. Each test
 * starts from Game.Reset and its own data folder, and parallel runs are off for the assembly
 * because the tests share static game state.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A serializable pack item type declared only in the test assembly, written into a saved profile
/// to show that such a file loads as no profile.
/// </summary>
[Serializable]
public class ForeignAir : AirModel
{
}

/// <summary>
/// Rules that need no frames: trading on a saved profile, win coins, and what a saved profile may hold.
/// </summary>
public class ProfileRulesTests
{
    public ProfileRulesTests()
    {
        Game.Reset();
        // A new GUID folder for each test keeps one test's saved profile out of the next.
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString()));
    }

    static void LoadProfile(int coins, int energy)
    {
        // The profile is saved before General.Init so the game state is built from it; its pack
        // holds one item, id 5 costing 95, with two in stock.
        LocalStorage.SetMyInfoUser(new UserModel { coins = coins, energy = energy, pack = new AirModel[] { new AirModel { id = 5, cost = 95, amount = 2 } } });
        General.Init();
    }

    [Fact]
    public void TradeChargesCoinsAndEnergyAndTellsWhenShort()
    {
        LoadProfile(400, 2);
        int coinsShort = 0, energyShort = 0;
        Trade.EndedCoinsActionEvent += () => coinsShort++;
        Trade.EndedEnergyActionEvent += () => energyShort++;

        // 600 is more than the 400 held, so nothing is charged; the 150 buy leaves 250 coins and 2
        // + 5 = 7 energy.
        Assert.False(Trade.BuyEnergy(20, 600));
        Assert.True(Trade.BuyEnergy(5, 150));
        Assert.Equal(250, General.GetCoins());
        Assert.Equal(7, General.GetEnergy());

        Assert.False(Trade.Check(new ShirtModel { id = 2, cost = 500 }));
        Assert.True(Trade.Check(new ExpendableModel { id = 2, cost = 50 }));
        Assert.Equal(1, coinsShort);
        // Needing 8 energy with 7 held fails and raises the energy event once; lowered to 3,
        // buying leaves 4.
        var level = new SelectLevelConfig(new LevelCfg { needEnergy = 8 }, false);
        Assert.False(Trade.Check(level));
        Assert.Equal(1, energyShort);
        level.needEnergy = 3;
        Trade.Buy(level);
        Assert.Equal(4, General.GetEnergy());

        // Selling one of the two id-5 items adds 9 coins to 250, and the saved profile shows the
        // new total at once.
        Trade.Sell(General.GetPack()[0]);
        Assert.Equal(259, General.GetCoins());
        Assert.Equal(1, General.GetPack()[0].amount);
        Assert.Equal(259, LocalStorage.GetMyInfoUser().coins);
    }

    [Fact]
    public void WinCoinsComeFromTheWonPowerOrTheTotalOnThreeStars()
    {
        // A loss pays 0 whatever the power.
        Assert.Equal(0, Win.GetWinCoins(new WinCfg { isWin = false, winStars = 0, winPower = 50, totalPower = 100 }));
        Assert.Equal(20, Win.GetWinCoins(new WinCfg { isWin = true, winStars = 2, winPower = 50, totalPower = 100 }));
        Assert.Equal(40, Win.GetWinCoins(new WinCfg { isWin = true, winStars = 3, winPower = 100, totalPower = 100 }));
        Assert.Equal(1, Win.GetWinCoins(new WinCfg { isWin = true, winStars = 1, winPower = 2, totalPower = 4 }));
    }

    [Fact]
    public void SavedProfileWithAForeignTypeLoadsAsNoProfileAndOneWithoutAPackGetsAnEmptyPack()
    {
        LoadProfile(100, 1);
        Assert.Equal(100, LocalStorage.GetMyInfoUser().coins);

        // Written with BinaryFormatter straight to the file the loader reads, without going
        // through SetMyInfoUser.
        var user = new UserModel { coins = 999, pack = new AirModel[] { new ForeignAir() } };
        using (FileStream file = File.Create(UnityEngine.Application.persistentDataPath + "/my_info_user.dat"))
            new BinaryFormatter().Serialize(file, user);
        Assert.Null(LocalStorage.GetMyInfoUser());

        LocalStorage.SetMyInfoUser(new UserModel { coins = 5 });
        General.Init();
        Assert.False(General.Has(new AirModel { id = 5 }));
        Assert.Empty(General.GetPack(true));
    }
}
