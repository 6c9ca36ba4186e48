// The "Level_<phase>_<level>" scenes (one builder; "Level_2_0" is training): the column and its cards, the floor,
// the controllers of the battle, the statistics panel, and the prefabs the battle loads from Resources.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Controllers are made in the order their Start must run: sound and art first, the progress before the level
    /// (the level's first stack asks the progress to begin).
    /// </summary>
    static void LevelScene()
    {
        var camera = new GameObject("Main Camera").AddComponent<Camera>();
        // The tag is what Camera.main looks up.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 4, -8);
        Transform controllers = new GameObject("Controllers").transform;
        Ui.Add<SoundManager>(controllers, "SoundManager");
        // Blanks loads Images/Bases/1 to Images/Bases/5.
        Ui.Add<AirAssets>(controllers, "AirAssets").baseTextures = Blanks("Images/Bases/", 5);
        // The card and the win window templates are built under this node, not registered in
        // Resources like those of RegisterPrefabs.
        Transform prefabs = Ui.Node(controllers, "Prefabs", false).transform;

        var main = Ui.Add<MainController>(controllers, "MainController");
        var events = Ui.Add<EventController>(controllers, "EventController");
        var attack = Ui.Add<AttackController>(controllers, "AttackController");
        var ai = Ui.Add<AIController>(controllers, "AIController");
        var progress = Ui.Add<ProgressController>(controllers, "ProgressController");
        var level = Ui.Add<LevelController>(controllers, "LevelController");
        var zones = Ui.Add<ZoneController>(controllers, "ZoneController");
        main.attackController = events.attackController = attack;
        main.eventController = events;
        // Chained assignments hand one instance to several controllers: the level controller
        // reaches main, events, attack and progress, while only main gets the zone controller.
        main.levelController = events.levelController = attack.levelController = progress.levelController = level;
        main.progressController = events.progressController = attack.progressController = progress;
        main.zoneController = zones;
        // The AI reaches attacks and progress reaches the AI; nothing here gives the AI the
        // progress or level controller.
        ai.attackController = attack;
        progress.aiController = ai;
        // The win window is built now, as a template under Prefabs, and handed to progress.
        progress.WinWindowPrefab = WinWindowPrefab(prefabs);

        // The column turns; cards are stacked above its top.
        level.column = new GameObject("Column");
        // The column is twice as tall as it is wide.
        level.column.transform.localScale = new Vector3(1, 2, 1);
        level.column.AddComponent<RotationPhysic>();
        var card = new GameObject("AirPrefab");
        card.transform.SetParent(prefabs, false);
        // The MeshRenderer is what GameConsole.Screen lists under "== 3D ==" with its x angle; the
        // Rigidbody lets the card move under physics.
        card.AddComponent<MeshRenderer>();
        card.AddComponent<Rigidbody>();
        card.AddComponent<AirController>();
        card.AddComponent<AirPrefab>();
        level.airPrefab = card;
        // The console's land command finds this object by the name "Floor", so renaming it breaks
        // that command.
        var floor = new GameObject("Floor");
        floor.transform.position = new Vector3(0, -3, 0);
        floor.AddComponent<BoxCollider>();
        // The black zone circles the white one on the floor.
        zones.whiteZone = new GameObject("WhiteZone");
        // The white zone sits at the floor's height at the origin; the black zone starts three
        // units along -z, with the white zone's position as its center.
        zones.whiteZone.transform.position = new Vector3(0, -3, 0);
        zones.blackZone = new GameObject("BlackZone");
        zones.blackZone.transform.position = new Vector3(0, -3, -3);
        zones.blackZone.AddComponent<BoxCollider>();
        var black = zones.blackZone.AddComponent<BlackZoneController>();
        black.center = new Vector3(0, -3, 0);
        black.radius = 1;
        black.speed = 30;
        black.isRotation = true;

        Transform canvas = Canvas("LevelCanvas");
        var common = canvas.gameObject.AddComponent<CommonCanvas>();
        common.progressController = progress;
        common.levelController = level;
        // The cast throws if Canvas returns a plain Transform.
        progress.parentWindow = (RectTransform)canvas;
        Statistics(canvas);
        // Ui.Set takes the field by its name; the Showers node puts the shown texts under
        // LevelCanvas.
        Ui.Set(Ui.Add<TextShowerManager>(controllers, "TextShowerManager"), "parent", Ui.Node(canvas, "Showers").transform);
        // Added last, after the canvas and the statistics exist.
        Ui.Add<TouchController>(controllers, "TouchController");
    }

    /// <summary>
    /// The player's and the rival's cards and progress; the progress shows from the detect step on, the rival's
    /// side is hidden in training.
    /// </summary>
    static void Statistics(Transform canvas)
    {
        // Ui.Set names fields of LevelStatisticViewController as strings, so a misspelt name shows
        // up only at run time.
        var statistics = Ui.Add<LevelStatisticViewController>(canvas, "Statistics");
        Transform t = statistics.transform;
        Ui.Set(statistics, "commonTitleText", Ui.Text(t, "Title"));
        Ui.Set(statistics, "totalAmountValueText", Ui.Text(t, "Cards"));
        // The You and Rival nodes group each side's texts and avatars, so one object can hide the
        // whole rival side.
        Transform you = Ui.Node(t, "You").transform;
        Transform rival = Ui.Node(t, "Rival").transform;
        Ui.Set(statistics, "imAvatar", Ui.Image(you, "YouAvatar"));
        Ui.Set(statistics, "imNameText", Ui.Text(you, "YouName"));
        Ui.Set(statistics, "imAmountLabelText", Ui.Text(you, "YouLabel"));
        Ui.Set(statistics, "imAmountValueText", Ui.Text(you, "YouWon"));
        Ui.Set(statistics, "enemyAvatar", Ui.Image(rival, "RivalAvatar"));
        Ui.Set(statistics, "enemyNameText", Ui.Text(rival, "RivalName"));
        Ui.Set(statistics, "enemyAmountLabelText", Ui.Text(rival, "RivalLabel"));
        Ui.Set(statistics, "enemyAmountValueText", Ui.Text(rival, "RivalWon"));
        // The progress panels are their own nodes so they can be hidden while detecting without
        // hiding names and avatars.
        GameObject youProgress = Ui.Node(you, "YouProgressPanel");
        GameObject rivalProgress = Ui.Node(rival, "RivalProgressPanel");
        Ui.Set(statistics, "imPercentLabelText", Ui.Text(youProgress.transform, "YouProgressLabel"));
        Ui.Set(statistics, "imPercentValueText", Ui.Text(youProgress.transform, "YouProgress"));
        Ui.Set(statistics, "enemyPercentLabelText", Ui.Text(rivalProgress.transform, "RivalProgressLabel"));
        Ui.Set(statistics, "enemyPercentValueText", Ui.Text(rivalProgress.transform, "RivalProgress"));
        // The player's label comes first, the rival's second.
        Ui.Set(statistics, "cardText", new[] { Ui.Text(you, "YouCardLabel"), Ui.Text(rival, "RivalCardLabel") });
        Ui.Set(statistics, "hideWhenDetecting", new[] { youProgress, rivalProgress });
        // The rival's progress panel is inside the rival node, so training hides it along with the
        // rest of that side.
        Ui.Set(statistics, "hideInTraining", new[] { rival.gameObject });
    }

    /// <summary>
    /// The result: title, three stars, cards and power won, coins; replay and exit.
    /// </summary>
    static GameObject WinWindowPrefab(Transform prefabs)
    {
        var win = Ui.Add<WinWindow>(prefabs, "WinWindow");
        Transform t = win.transform;
        win.titleText = Ui.Text(t, "Title");
        win.stars = new StarScript[3];
        // Stars are Star1 to Star3, each with an Off and an On image under it.
        for (int i = 0; i < 3; i++)
        {
            win.stars[i] = Ui.Add<StarScript>(t, "Star" + (i + 1));
            win.stars[i].offImage = Ui.Image(win.stars[i].transform, "Off");
            win.stars[i].onImage = Ui.Image(win.stars[i].transform, "On");
        }
        win.amountText = Ui.Text(t, "Cards");
        win.powerText = Ui.Text(t, "Power");
        win.coinsText = Ui.Text(t, "Coins");
        // Only the replay button is kept in a field; Exit is wired to OnExit and not stored.
        Ui.Set(win, "replayButton", Ui.Button(t, "Replay", win.OnReplay, "@WIN_REPLAY@"));
        Ui.Button(t, "Exit", win.OnExit, "@WIN_EXIT@");
        return win.gameObject;
    }

    /// <summary>
    /// The battle's prefabs from Resources, kept across scenes as assets are.
    /// </summary>
    static void RegisterPrefabs()
    {
        // Made with no parent, so DontDestroyOnLoad acts on it as a root and it survives scene
        // loads.
        GameObject resources = Ui.Node(null, "Resources", false);
        Object.DontDestroyOnLoad(resources);
        // Registered under the path the battle asks Resources for.
        Resources.Register("Prefabs/LevelUIPrefab", LevelUIPrefab(resources.transform));
        // The shower is a TextShower with its own Text and a CanvasGroup.
        var shower = Ui.Add<TextShower>(resources.transform, "Shower");
        shower.gameObject.AddComponent<Text>();
        shower.gameObject.AddComponent<CanvasGroup>();
        Resources.Register("Prefabs/ShowerPrefab", shower.gameObject);
    }

    /// <summary>
    /// The level's interface: the boosters, the menu, the step panel, the direction and power panels, and the level's
    /// tutorial.
    /// </summary>
    static GameObject LevelUIPrefab(Transform resources)
    {
        var ui = Ui.Add<LevelUIPrefab>(resources, "LevelUI");
        Transform t = ui.transform;
        // The three booster buttons and Replay are stored; Menu only calls OnMenu.
        ui.WeightAddEButton = Ui.Button(t, "WeightAdd", ui.OnWeightAddExpend);
        ui.WeightRemoveEButton = Ui.Button(t, "WeightRemove", ui.OnWeightRemoveExpend);
        ui.BrakeEButton = Ui.Button(t, "Brake", ui.OnBrakeExpend);
        ui.ReplayEButton = Ui.Button(t, "Replay", ui.OnReplay);
        Ui.Button(t, "Menu", ui.OnMenu);

        // StepPanel gets no title.
        var step = Ui.Window<StepPanel>(t, "StepPanel", null);
        var direction = Ui.Window<DirectionPanel>(t, "DirectionPanel", "@DIRECTION_TITLE@");
        var power = Ui.Window<PowerPanel>(t, "PowerPanel", "@POWER_TITLE@");
        ui.stepPanel = step;
        // Step leads to direction, direction leads to power, and power links back to direction.
        step.directionPanel = direction;
        step.welcomText = Ui.Text(step.transform, "Welcome");
        // One handler serves the three control methods; 0, 1 or 2 says which one was picked.
        step.touchBtn = Ui.Button(step.transform, "Touch", step.SetControlMethod, 0, "@STEP_TOUCH@");
        step.voiceBtn = Ui.Button(step.transform, "Voice", step.SetControlMethod, 1, "@STEP_VOICE@");
        step.ctrlBtn = Ui.Button(step.transform, "Arrows", step.SetControlMethod, 2, "@STEP_ARROWS@");
        step.firstEButton = Ui.Button(step.transform, "First", step.OnFirstExpend, "@STEP_FIRST@");
        Ui.Button(step.transform, "Start", step.OnStartStep, "@START@");

        direction.powerPanel = power;
        direction.speed = 90;
        direction.arrow = Ui.Node(direction.transform, "Arrow");
        direction.startButton = Ui.Button(direction.transform, "Stop", direction.OnFinish, "@DIRECTION_STOP@");

        power.directionPanel = direction;
        power.arrow = Ui.Node(power.transform, "Arrow");
        power.finishButton = Ui.Button(power.transform, "Hit", power.OnFinish, "@POWER_HIT@");
        power.voiceButton = Ui.Button(power.transform, "Voice", power.OnVoice, "@POWER_VOICE@");
        // The power panel gets an AudioSource and a MicrophoneController for the voice control.
        power.gameObject.AddComponent<AudioSource>();
        power.gameObject.AddComponent<MicrophoneController>();

        var tutorial = Ui.Add<TutorialManager>(t, "Tutorial");
        // StepTip2 is made first so StepTip1 can be given it as its next tip; each list item pairs
        // a window with the first tip of its chain.
        TutorialPanel second = Tip(tutorial.transform, "StepTip2", "@TUTORIAL_STEP_2@", null);
        Ui.Set(tutorial, "list", new[]
        {
            new TutorialManager.Item { window = step, tut = Tip(tutorial.transform, "StepTip1", "@TUTORIAL_STEP_1@", second) },
            new TutorialManager.Item { window = direction, tut = Tip(tutorial.transform, "DirectionTip", "@TUTORIAL_DIRECTION@", null) },
            new TutorialManager.Item { window = power, tut = Tip(tutorial.transform, "PowerTip", "@TUTORIAL_POWER@", null) },
        });
        Button next = Ui.Button(tutorial.transform, "Next", tutorial.OnClick, "Next");
        // Starts inactive, so it is absent from the console screen until something activates it.
        next.gameObject.SetActive(false);
        Ui.Set(tutorial, "button", next);
        return ui.gameObject;
    }
}
