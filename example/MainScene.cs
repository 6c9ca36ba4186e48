// The "Main" scene: the managers, the top panel, the menu and every window, and the item prefabs their lists are
// made of (inactive templates kept by the scene).
using System.Collections.Generic;
using Assets.Scripts.UI.Windows;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Used for locked phases on the quest map and as every flag's colour.
    /// </summary>
    static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Components are made in the order their Start must run: sound and the managers, the top panel (it listens for
    /// the profile that StartLoad loads), StartLoad, then the windows.
    /// </summary>
    static void MainScene()
    {
        Transform managers = new GameObject("Managers").transform;
        Ui.Add<SoundManager>(managers, "SoundManager");
        // des gets the TextAsset "cars" from Resources.
        Ui.Add<AirManager>(managers, "AirManager").des = Resources.Load<TextAsset>("cars");
        var airAssets = Ui.Add<AirAssets>(managers, "AirAssets");
        // Five base textures, Images/Bases/1 to 5, and four shirts, Images/Shirts/1 to 4.
        airAssets.baseTextures = Blanks("Images/Bases/", 5);
        airAssets.shirtTextures = Blanks("Images/Shirts/", 4);
        Ui.Add<LevelAssets>(managers, "LevelAssets");
        Ui.Add<BoostManager>(managers, "BoostManager");
        Ui.Add<BuyManager>(managers, "BuyManager");
        Ui.Add<ExpendableManager>(managers, "ExpendableManager");
        Ui.Add<EnergyController>(managers, "EnergyController");
        // Item templates are built under this node and handed to the windows whose lists are made
        // of them.
        Transform prefabs = Ui.Node(managers, "Prefabs", false).transform;

        Transform canvas = Canvas("Canvas");
        var up = Ui.Window<UpPanel>(canvas, "UpPanel", null, true);
        var startLoad = Ui.Add<StartLoad>(managers, "StartLoad");

        // Each window is a child of Canvas, and GameConsole's GroupOf names every item under one
        // by its window, so these names become the screen's group headers.
        var main = Ui.Window<MainWindow>(canvas, "MainWindow", "@MAIN_TITLE@", true);
        var quest = Ui.Window<QuestMapWindow>(canvas, "QuestMapWindow", "@QUEST_TITLE@");
        var select = Ui.Window<SelectLevelWindow>(canvas, "SelectLevelWindow", "@SELECT_LEVEL_TITLE@");
        var cars = Ui.Window<SelectAirWindow>(canvas, "SelectAirWindow", "@SELECT_CAR_TITLE@");
        var pvp = Ui.Window<PvPWindow>(canvas, "PvPWindow", "@PVP_TITLE@");
        var shop = Ui.Window<ShopWindow>(canvas, "ShopWindow", "@SHOP_TITLE@");
        var album = Ui.Window<AlbumWindow>(canvas, "AlbumWindow", "@ALBUM_TITLE@");
        var inventory = Ui.Window<InventoryWindow>(canvas, "InventoryWindow", "@INVENTORY_TITLE@");
        var rating = Ui.Window<RatingWindow>(canvas, "RatingWindow", "@RATING_TITLE@");
        var booster = Ui.Window<BoosterAirWindow>(canvas, "BoosterAirWindow", "@BOOSTER_TITLE@");
        var info = Ui.Window<InfoWindow>(canvas, "InfoWindow", null);
        var confirm = Ui.Window<ConfirmWindow>(canvas, "ConfirmWindow", null);
        var energy = Ui.Window<EnergyWindow>(canvas, "EnergyWindow", "@ENERGY_TITLE@");
        var cartoon = Ui.Window<CartoonWindow>(canvas, "CartoonWindow", null);

        // Each template is built once: the car template feeds the car select, inventory and
        // booster blocks, and the custom and expendable templates feed both the shop and the
        // inventory.
        GameObject carPrefab = CarPrefab(prefabs);
        GameObject customPrefab = CustomPrefab(prefabs);
        GameObject expendablePrefab = ExpendablePrefab(prefabs);

        // Top panel.
        up.energyProgress = Ui.Add<FixedScale>(up.transform, "EnergyBar");
        // Thirteen widths, 20 units apart: index 0 gives 0, index 5 gives 100, index 12 gives 240.
        up.energyProgress.widthValue = new float[13];
        for (int i = 0; i < 13; i++)
            up.energyProgress.widthValue[i] = 20 * i;
        up.coinsValueText = Ui.Text(up.transform, "Coins");
        up.pointsValueText = Ui.Text(up.transform, "Stars");
        up.powersValeText = Ui.Text(up.transform, "Cars");
        up.weightValeText = Ui.Text(up.transform, "Weight");
        // The button's label is "+".
        Ui.Button(up.transform, "Energy", up.OnEnergyBuy, "+");
        Ui.Set(up, "energyWindow", energy);
        // Thirteen windows; the energy window is not among them and is set separately through
        // energyWindow.
        up.allWindow = new[] { main.gameObject, quest.gameObject, select.gameObject, cars.gameObject, pvp.gameObject, shop.gameObject, album.gameObject, inventory.gameObject, rating.gameObject, booster.gameObject, info.gameObject, confirm.gameObject, cartoon.gameObject };

        // Main menu.
        Transform t = main.transform;
        Ui.Button(t, "PvE", main.OnStartPvE, "@MAIN_PVE@");
        // Of the main menu's buttons only PvP is kept in a field.
        Ui.Set(main, "pvpButton", Ui.Button(t, "PvP", main.OnStartPvP, "@MAIN_PVP@"));
        Ui.Button(t, "Training", main.OnStartTraining, "@MAIN_TRAINING@");
        Ui.Button(t, "Shop", main.OnShop, "@MAIN_SHOP@");
        Ui.Button(t, "Album", main.OnAlbum, "@MAIN_ALBUM@");
        Ui.Button(t, "Rating", main.OnRating, "@MAIN_RATING@");
        Ui.Button(t, "Inventory", main.OnInventory, "@MAIN_INVENTORY@");
        Ui.Button(t, "Quit", main.OnQuit, "@MAIN_QUIT@");
        main.questMapWindow = quest;
        main.shopWindow = shop;
        main.pvpWindow = pvp;
        main.albumWindow = album;
        main.ratingWindow = rating;
        main.inventoryWindow = inventory;

        // Quest map: nine phase flags, each ten ring sectors and a number.
        quest.mainWindow = main;
        quest.selectLevelWindow = select;
        quest.lockColor = Grey;
        quest.readyColor = new Color(0.2f, 0.6f, 1f);
        quest.processColor = new Color(1f, 0.8f, 0.2f);
        quest.completeColor = new Color(0.2f, 0.8f, 0.2f);
        var flags = Ui.Add<RemoveFlags>(quest.transform, "Flags");
        ((RectTransform)flags.transform).sizeDelta = new Vector2(1366, 768);
        // Phases run from 1 to 9.
        for (int phase = 1; phase <= 9; phase++)
            Flag(flags.transform, quest, phase);
        Ui.Button(quest.transform, "Back", quest.OnBack, "@BACK@");

        // Level select.
        select.questMapWindow = quest;
        select.selectAirWindow = cars;
        select.contentPanel = (RectTransform)Ui.Node(select.transform, "Levels").transform;
        select.levelSelectUIPrefab = LevelPrefab(prefabs);
        // The training icon comes from Resources; no other level icon is set here.
        select.iconTraining = Resources.Load<Texture2D>("Images/UI/LevelIcons/training");
        Ui.Button(select.transform, "Close", select.OnClose, "@BACK@");

        // Car select.
        t = cars.transform;
        cars.mainWindow = main;
        cars.selectLevelWindow = select;
        cars.levelIcomImage = Ui.Image(t, "LevelIcon");
        cars.energyText = Ui.Text(t, "Energy");
        cars.powerText = Ui.Text(t, "Power");
        // The car list is a four-column block on the Cars node.
        cars.containerContent = Block<AirContentBlock>(Ui.Node(t, "Cars"), "airUIPrefab", carPrefab, 4);
        cars.startButton = Ui.Button(t, "Start", cars.OnStartBattle, "@START@");
        Ui.Button(t, "Close", cars.OnClose, "@BACK@");

        // PvP.
        t = pvp.transform;
        pvp.mainWindow = main;
        pvp.selectAirWindow = cars;
        pvp.levelIcomImage = Ui.Image(t, "LevelIcon");
        pvp.powerSlider = Ui.Add<Slider>(t, "Power");
        // A persistent void listener: OnChangeSlider is called without the value whenever
        // onValueChanged fires, as when the console's slide command sets a new value.
        // UnityEventTools comes from UnityEditor.
        UnityEventTools.AddVoidPersistentListener(pvp.powerSlider.onValueChanged, pvp.OnChangeSlider);
        pvp.leftText = Ui.Text(t, "Min");
        pvp.centerText = Ui.Text(t, "Value");
        pvp.rightText = Ui.Text(t, "Max");
        pvp.costEnergy = Ui.Text(t, "Energy");
        // The error text starts out with "@PVP_NOT_FOUND@" as its text.
        Ui.Set(pvp, "errorText", Ui.Text(t, "Error", "@PVP_NOT_FOUND@"));
        Ui.Button(t, "Start", pvp.OnStartBattle, "@PVP_FIND@");
        Ui.Button(t, "Close", pvp.OnClose, "@BACK@");

        // Shop: the coin tab is second, where running out of coins selects it.
        t = shop.transform;
        Ui.Set(shop, "mainWindow", main);
        Ui.Set(shop, "confirmWindow", confirm);
        Ui.Set(shop, "boosterAirWindow", booster);
        // The tab buttons are made without a parent; Tabs moves them under the tabs object.
        shop.togglePanel = Tabs(t, Ui.Button(null, "Custom", shop.OnCustom, "@SHOP_CUSTOM@"), Ui.Button(null, "BuyItems", shop.OnBuyItems, "@SHOP_COINS@"),
            Ui.Button(null, "Boost", shop.OnBoost, "@SHOP_BOOST@"), Ui.Button(null, "Expendable", shop.OnExpendable, "@SHOP_EXPENDABLE@"));
        GameObject content = Content(t);
        shop.contentPanel = (RectTransform)content.transform;
        // The four blocks are components on one Content object, so they share its GridLayoutGroup;
        // four columns give 300-wide cells, three give 400.
        Block<CustomContentBlock>(content, "customUIPrefab", customPrefab, 4);
        Block<BoostContentBlock>(content, "boostUIPrefab", BoostPrefab(prefabs), 3);
        Block<ExpendableContentBlock>(content, "expendableUIPrefab", expendablePrefab, 4);
        Block<BuyContentBlock>(content, "buyItemUIPrefab", BuyPrefab(prefabs), 3);
        Ui.Button(t, "Close", shop.OnClose, "@BACK@");

        // Album: a group's cars in a scroll view.
        t = album.transform;
        album.mainWindow = main;
        album.infoWindow = info;
        var groups = new Button[5];
        // Group1 to Group5 call SelectGroup with 1 to 5 and show that number as their label.
        for (int i = 0; i < 5; i++)
            groups[i] = Ui.Button(t, "Group" + (i + 1), album.SelectGroup, i + 1, (i + 1).ToString());
        Ui.Set(album, "groupButtons", groups);
        // The car list is the Cars node inside a ScrollRect named Scroll.
        album.contentPanel = (RectTransform)Ui.Node(Ui.Add<ScrollRect>(t, "Scroll").transform, "Cars").transform;
        album.contentPrefab = AlbumCarPrefab(prefabs);
        Ui.Button(t, "Back", album.OnBack, "@BACK@");

        // Info card.
        t = info.transform;
        // Field names and node names differ (racingDesText is "Acceleration", capacityDesText is
        // "Seats"); the console goes by the node names.
        Ui.Set(info, "airImage", Ui.Image(t, "Picture"));
        Ui.Set(info, "skillImage", Ui.Image(t, "Skill"));
        Ui.Set(info, "nameDesText", Ui.Text(t, "Name"));
        Ui.Set(info, "powerText", Ui.Text(t, "Power"));
        Ui.Set(info, "costText", Ui.Text(t, "Cost"));
        Ui.Set(info, "speedDesText", Ui.Text(t, "Speed"));
        Ui.Set(info, "racingDesText", Ui.Text(t, "Acceleration"));
        Ui.Set(info, "powerDesText", Ui.Text(t, "Engine"));
        Ui.Set(info, "capacityDesText", Ui.Text(t, "Seats"));
        Ui.Set(info, "weightDesText", Ui.Text(t, "Weight"));
        Ui.Set(info, "yearDesText", Ui.Text(t, "Year"));
        // Close calls info.Hide directly.
        Ui.Button(t, "Close", info.Hide, "@CLOSE@");

        // Rating: rows under a panel tagged "Parent", which clearing keeps.
        rating.mainWindow = main;
        GameObject rows = Ui.Node(rating.transform, "Rows");
        rows.tag = "Parent";
        rating.contentPanel = (RectTransform)rows.transform;
        // Rating rows and titles come from two separate templates.
        rating.contentPrefab = RatingRowPrefab(prefabs);
        rating.titlePrefab = RatingTitlePrefab(prefabs);
        Ui.Button(rating.transform, "Close", rating.OnClose, "@BACK@");

        // Inventory.
        t = inventory.transform;
        inventory.mainWindow = main;
        inventory.infoWindow = info;
        inventory.confirmWindow = confirm;
        // Five tabs, kept in the order given.
        inventory.togglePanel = Tabs(t, Ui.Button(null, "Repeat", inventory.OnRepeat, "@INVENTORY_REPEAT@"), Ui.Button(null, "Expend", inventory.OnExpend, "@INVENTORY_EXPENDABLE@"),
            Ui.Button(null, "Custom", inventory.OnCustom, "@INVENTORY_CUSTOM@"), Ui.Button(null, "Cartoon", inventory.OnCartoon, "@INVENTORY_CARTOON@"), Ui.Button(null, "Sell", inventory.OnSell, "@INVENTORY_SELL@"));
        content = Content(t);
        inventory.contentPanel = (RectTransform)content.transform;
        Block<AirContentBlock>(content, "airUIPrefab", carPrefab, 4);
        Block<ExpendableContentBlock>(content, "expendableUIPrefab", expendablePrefab, 4);
        Block<CustomContentBlock>(content, "customUIPrefab", customPrefab, 4);
        Block<CartoonContentBlock>(content, "customUIPrefab", CartoonPrefab(prefabs), 3);
        Ui.Button(t, "Close", inventory.OnClose, "@BACK@");

        // Booster contents, confirmation, energy offers.
        booster.mainWindow = main;
        // The booster shows cars through the same four-column car block and the shared template.
        booster.containerContent = Block<AirContentBlock>(Ui.Node(booster.transform, "Cars"), "airUIPrefab", carPrefab, 4);
        Ui.Button(booster.transform, "Close", booster.OnClose, "@CLOSE@");
        Ui.Set(confirm, "valueText", Ui.Text(confirm.transform, "Question"));
        // OK calls OnOk; Cancel closes through OnClose.
        Ui.Button(confirm.transform, "OK", confirm.OnOk, "@OK@");
        Ui.Button(confirm.transform, "Cancel", confirm.OnClose, "@CANCEL@");
        // The energy window gets the main window's GameObject, not the window component.
        energy.mainWindow = main.gameObject;
        Ui.Set(energy, "contentPanel", (RectTransform)Ui.Node(energy.transform, "Offers").transform);
        Ui.Set(energy, "energyButtonPrefab", EnergyOfferPrefab(prefabs));
        Ui.Button(energy.transform, "Cancel", energy.OnCancel, "@BACK@");

        // Intro cartoon: its six pages come from the bundles, so the scene holds none.
        cartoon.sprites = new Sprite[0];
        cartoon.titleText = Ui.Text(cartoon.transform, "Caption");
        // Next and Skip get no label of their own; each Label text sits under its button, so the
        // console screen shows it as that button's label.
        cartoon.nextText = Ui.Text(Ui.Button(cartoon.transform, "Next", cartoon.OnClick).transform, "Label");
        cartoon.skipText = Ui.Text(Ui.Button(cartoon.transform, "Skip", cartoon.Hide).transform, "Label");
        // StartLoad is handed the cartoon window by field name.
        Ui.Set(startLoad, "cartoonWindow", cartoon);

        // Built after the windows, as direct children of the canvas.
        Registration(canvas);
        Comics(canvas);
        Settings(canvas);
        // The main window's tips come first, then one tip each for these six windows.
        Tutorial(canvas, main, new BaseWindow[] { quest, select, cars, shop, inventory, album });
    }

    static Texture[] Blanks(string path, int count)
    {
        var textures = new Texture[count];
        // Names count from 1: Blanks("Images/Bases/", 5) loads Images/Bases/1 to Images/Bases/5,
        // and a count of 0 gives an empty array.
        for (int i = 0; i < count; i++)
            textures[i] = Resources.Load<Texture>(path + (i + 1));
        return textures;
    }

    /// <summary>
    /// A phase's flag: a button that opens the phase, ten ring sectors (each ring fainter) and the phase number.
    /// </summary>
    static void Flag(Transform parent, QuestMapWindow quest, int phase)
    {
        Button button = Ui.Button(parent, "Phase" + phase, quest.OnSelectPhase, phase, null);
        ((RectTransform)button.transform).anchoredPosition = new Vector2(280 * phase, phase % 2 == 0 ? 150 : -150);
        var flag = button.gameObject.AddComponent<LevelFlag>();
        flag.numPhase = phase;
        // Stars needed rise by ten per phase: phase 1 needs 0, phase 9 needs 80.
        flag.needStars = (phase - 1) * 10;
        flag.color = Grey;
        flag.text = Ui.Text(button.transform, "Number");
        // A full disc 30 wide in the middle, then rings at radius 35, 50 and 65, each split into
        // three 110° arcs starting at 0°, 120° and 240°, with alpha falling from 0.8 to 0.4
        // outward.
        flag.center = Sector(button.transform, "Center", 0, 30, 0, 360, 1f);
        flag.one_1 = Sector(button.transform, "One1", 35, 10, 0, 110, 0.8f);
        flag.one_2 = Sector(button.transform, "One2", 35, 10, 120, 110, 0.8f);
        flag.one_3 = Sector(button.transform, "One3", 35, 10, 240, 110, 0.8f);
        flag.two_1 = Sector(button.transform, "Two1", 50, 10, 0, 110, 0.6f);
        flag.two_2 = Sector(button.transform, "Two2", 50, 10, 120, 110, 0.6f);
        flag.two_3 = Sector(button.transform, "Two3", 50, 10, 240, 110, 0.6f);
        flag.three_1 = Sector(button.transform, "Three1", 65, 10, 0, 110, 0.4f);
        flag.three_2 = Sector(button.transform, "Three2", 65, 10, 120, 110, 0.4f);
        flag.three_3 = Sector(button.transform, "Three3", 65, 10, 240, 110, 0.4f);
    }

    static Sector Sector(Transform parent, string name, float radius, float width, float startAngle, float angle, float alpha)
    {
        var sector = Ui.Add<Sector>(parent, name);
        sector.radius = radius;
        sector.width = width;
        sector.startAngle = startAngle;
        sector.angle = angle;
        // White, with only the alpha varying.
        sector.color = new Color(1, 1, 1, alpha);
        return sector;
    }

    static TogglePanel Tabs(Transform parent, params Button[] buttons)
    {
        var tabs = Ui.Add<TogglePanel>(parent, "Tabs");
        // SetParent with false keeps each button's local position, size and rotation rather than
        // its world placement.
        foreach (Button button in buttons)
            button.transform.SetParent(tabs.transform, false);
        // buttons keeps the order the buttons were passed in.
        tabs.buttons = buttons;
        return tabs;
    }

    static GameObject Content(Transform parent)
    {
        GameObject content = Ui.Node(parent, "Content");
        // The grid lays out whichever content blocks are added to this object.
        content.AddComponent<GridLayoutGroup>();
        return content;
    }

    static T Block<T>(GameObject content, string prefabField, GameObject prefab, int columns) where T : BaseContentBlock
    {
        var block = content.AddComponent<T>();
        Ui.Set(block, prefabField, prefab);
        // Cell width is 1200 split between the columns by integer division: 4 give 300, 3 give
        // 400, 7 would give 171.
        block.cellSize = new Vector2(1200 / columns, 300);
        block.constraintCount = columns;
        return block;
    }

    static void Registration(Transform canvas)
    {
        var reg = Ui.Add<RegWindow>(canvas, "RegWindow");
        // Panel and Keyboard are built with false, like the Prefabs node.
        reg.panel = Ui.Node(reg.transform, "Panel", false);
        reg.infoText = Ui.Text(reg.panel.transform, "Info");
        // The name field is a plain Text, so the console's type command is how a name gets
        // entered.
        reg.input = Ui.Text(reg.panel.transform, "Name");
        Ui.Button(reg.panel.transform, "Keyboard", reg.ShowKeyboard, "Keyboard");
        Ui.Button(reg.panel.transform, "OK", reg.UpdateName, "OK");
        reg.Keyboard = Ui.Node(reg.transform, "Keyboard", false);
        Ui.Button(reg.Keyboard.transform, "Check", reg.CheckReg, "Check");
    }

    /// <summary>
    /// The comic page won at the end of a phase, over its backdrop.
    /// </summary>
    static void Comics(Transform canvas)
    {
        // The backdrop is added before the comics node, so as an earlier sibling it is drawn
        // behind the page.
        GameObject back = Ui.Image(canvas, "ComicsBack").gameObject;
        var comics = Ui.Add<ComicsManager>(canvas, "Comics");
        comics.curComics = Ui.Image(comics.transform, "Page");
        comics.Title = Ui.Text(comics.transform, "Title");
        comics.cardName = Ui.Text(comics.transform, "Name");
        comics.back = back;
    }

    static void Settings(Transform canvas)
    {
        var settings = Ui.Add<SettingsController>(canvas, "Settings");
        Transform t = settings.transform;
        // Every settings button passes through Fading, and the fields take the button's
        // GameObject.
        Ui.Set(settings, "openButton", Fading(Ui.Button(t, "SettingsOpen", settings.OnOpen, "Settings")));
        Ui.Set(settings, "closeButton", Fading(Ui.Button(t, "SettingsClose", settings.OnClose, "Close")));
        Ui.Set(settings, "menu", Ui.Image(t, "Menu").gameObject);
        Ui.Set(settings, "soundButton", Fading(Ui.Button(t, "Sound", settings.OnSound, "Sound")));
        Ui.Set(settings, "musicButton", Fading(Ui.Button(t, "Music", settings.OnMusic, "Music")));
        Ui.Set(settings, "tutorialButton", Fading(Ui.Button(t, "Tutorial", settings.OnTutorial, "Tutorial")));
    }

    static GameObject Fading(Button button)
    {
        // A CanvasGroup lets the whole button be faded through its alpha.
        button.gameObject.AddComponent<CanvasGroup>();
        return button.gameObject;
    }

    /// <summary>
    /// The main window's three tips in a chain, then one tip for each other window.
    /// </summary>
    static void Tutorial(Transform canvas, MainWindow main, BaseWindow[] windows)
    {
        var tutorial = Ui.Add<TutorialManager>(canvas, "Tutorial");
        Ui.Set(tutorial, "startWindow", main);
        var items = new List<TutorialManager.Item>();
        TutorialPanel tip = null;
        // Built from 3 down so each tip already has its next: MainTip3 ends the chain, MainTip2
        // leads to it, and tip ends as MainTip1.
        for (int i = 3; i >= 1; i--)
            tip = Tip(tutorial.transform, "MainTip" + i, "@TUTORIAL_MAIN_" + i + "@", tip);
        items.Add(new TutorialManager.Item { window = main, tut = tip });
        foreach (BaseWindow window in windows)
            items.Add(new TutorialManager.Item { window = window, tut = Tip(tutorial.transform, window.name + "Tip", "@TUTORIAL_" + window.name.Replace("Window", "").ToUpper() + "@", null) });
        Ui.Set(tutorial, "list", items.ToArray());
        Button next = Ui.Button(tutorial.transform, "Next", tutorial.OnClick, "Next");
        // Starts inactive, so the console screen does not list it.
        next.gameObject.SetActive(false);
        Ui.Set(tutorial, "button", next);
    }

    static TutorialPanel Tip(Transform parent, string name, string text, TutorialPanel next)
    {
        var tip = Ui.Add<TutorialPanel>(parent, name);
        // The tip's text is its only child.
        Ui.Text(tip.transform, "Text", text);
        tip.nextPanel = next;
        // Tips start inactive; a chain is followed through nextPanel.
        tip.gameObject.SetActive(false);
        return tip;
    }
}
