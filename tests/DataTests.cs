/*
 * Checks the car table and the language texts as the game loads them. TableManager resets every
 * recorded static through Game.Reset and wakes an AirManager over the cars text asset, and the
 * pack checks then use that instance. The last test starts the whole game under a Russian UI
 * culture.
 */
using System.Globalization;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using Xunit;

/// <summary>
/// The car table and the language files as the game reads them.
/// </summary>
public class DataTests
{
    static AirManager TableManager()
    {
        Game.Reset();
        var go = new GameObject("AirManager");
        // Added to an inactive object, the component does not wake until SetActive(true), so des
        // is already set when it runs.
        go.SetActive(false);
        go.AddComponent<AirManager>().des = Resources.Load<TextAsset>("cars");
        go.SetActive(true);
        return AirManager.Inst;
    }

    [Fact]
    public void StartingPackComesFromTheTable()
    {
        AirManager manager = TableManager();
        AirModel[] pack = manager.GetStartPack();
        Assert.Equal(new[] { 1, 2, 2, 5, 5, 10, 10, 15 }, pack.Select(a => a.power));
        // Cost and group follow from the id alone; for example, id 41 costs (41 - 1) * 20 + 10 =
        // 810 and falls in group 40 / 20 + 1 = 3.
        Assert.All(pack, a => Assert.Equal((a.id - 1) * 20 + 10, a.cost));
        Assert.All(pack, a => Assert.Equal((a.id - 1) / 20 + 1, a.group));

        // Each of the ten cars of power 15 (ids 41 to 50) may be the one drawn.
        Assert.Equal(Enumerable.Range(41, 10), Enumerable.Range(0, 300).Select(i => manager.GetStartPack()[7].id).Distinct().OrderBy(id => id));
    }

    [Fact]
    public void GeneratedPackFillsALevelsPowerFromTheTopOfAPowerAndHandsALeaderOutAsDoubles()
    {
        AirManager manager = TableManager();
        AirModel[] pack = manager.GeneratePack(55);
        // Ids 50, 49 and 48 are the top of the power-15 cars, 45 in all, and id 40 fills the last
        // 10.
        Assert.Equal(new[] { 50, 49, 48, 40 }, pack.Select(a => a.id));
        Assert.Equal(55, pack.Sum(a => a.power));

        // Level 1 of phase 3 needs (3 - 1) * 50 + 1 * 5 = 105.
        pack = manager.GeneratePack(105);
        Assert.Equal(new[] { 85, 96, 83 }, pack.Select(a => a.id));
        Assert.Equal(new[] { 35, 35, 35 }, pack.Select(a => a.power));
        Assert.Equal(3, pack[1].skill);
        Assert.Equal(3, manager.CreateAirModel(96).skill);
    }

    [Fact]
    public void RussianSystemGetsTheRussianTexts()
    {
        CultureInfo culture = CultureInfo.CurrentUICulture;
        // The culture is set before Game.Start so the language is chosen from it, and it is
        // restored in finally so later tests see the first culture.
        CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
        try
        {
            string screen = Game.Start();
            Assert.Equal("Поход", LanguageManager.Instance.GetTextValue("MAIN_PVE"));
            Assert.Contains("[PvE] Поход", screen);
        }
        finally
        {
            CultureInfo.CurrentUICulture = culture;
        }
    }
}
