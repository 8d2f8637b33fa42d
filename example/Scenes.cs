// The host's scenes and assets: what the editor would keep in scene files and prefabs, built in code and
// wired as the editor would. Scenes in build order: 0 "MenuPage", 1 "LoadingPage", 2 the highway (theme 2).
// The art is blank placeholders.
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Copied into HR_GamePlayHandler.mode each time the highway is built, so it must be set before
    /// that scene loads.
    /// </summary>
    public static HR_GamePlayHandler.Mode mode;
    /// <summary>
    /// Matches the 1 &lt;&lt; 8 mask in HR_HighwayRacerProperties.trafficCarsLayer.
    /// </summary>
    public const int TrafficLayer = 8;
    /// <summary>
    /// 2 wide, 1.5 high, 4 long; lanes sit 4 apart, so cars in neighbouring lanes, such as x -3 to
    /// -1 and 1 to 3, keep a gap of 2.
    /// </summary>
    static readonly Vector3 CarSize = new Vector3(2f, 1.5f, 4f);

    /// <summary>Lists the scenes in build order and fills the asset table, once.</summary>
    public static void Setup()
    {
        // A filled list means Setup already ran; returning keeps the list at three scenes, so
        // their indices stay 0, 1 and 2.
        if (SceneManager.buildScenes.Count > 0)
            return;
        SceneManager.buildScenes.Add(("MenuPage", Menu));
        SceneManager.buildScenes.Add(("LoadingPage", () => Make("LoadingPage").AddComponent<LoadingPage>()));
        SceneManager.buildScenes.Add(("Highway", Highway));

        // Near-miss prefab: HR_Viewport on the root and an Animator and Text on a child label;
        // Resources.Add then marks the whole tree as an asset and takes it out of the scene.
        var nearMiss = Make("HR_Near Miss");
        nearMiss.AddComponent<HR_Viewport>();
        var label = Make("Label", nearMiss);
        label.AddComponent<Animator>();
        label.AddComponent<Text>();
        Resources.Add("HR_Near Miss", nearMiss);
        var explosion = Make("Explosion");
        Resources.Add("Explosion", explosion);
        Resources.Add("CoinParticles", Make("CoinParticles"));
        var properties = ScriptableObject.CreateInstance<HR_HighwayRacerProperties>();
        properties.nearMissAudioClip = Clip("Near Miss");
        properties.gameplayClips = new[] { Clip("GamePlay") };
        properties.mainMenuClips = new[] { Clip("Menu"), Clip("Menu Intro"), Clip("Menu Loop"), Clip("Nitro") };
        properties.explosionEffect = explosion;
        Resources.Add("HR_HighwayRacerProperties", properties);
    }

    /// <summary>Loads a scene by build index at once, as a run or a test starts.</summary>
    public static void Load(int index)
    {
        // Setup comes first because LoadLevel checks the index against the build list and only
        // logs while that list is empty; LoadLevel itself only schedules the load, which the
        // zero-length Time.Run then lets happen.
        Setup();
        Application.LoadLevel(index);
        Time.Run(0f);
    }

    static AudioClip Clip(string name) { return new AudioClip { name = name, length = 1f }; }

    /// <summary>
    /// x and z are local to the parent when one is given; y is always 0.
    /// </summary>
    public static GameObject Make(string name, GameObject parent = null, float x = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.localPosition = new Vector3(x, 0f, z);
        return go;
    }

    /// <summary>Fills a script's unset Text, Image and GameObject fields with fresh child objects.</summary>
    static T Wire<T>(T script) where T : MonoBehaviour
    {
        // Public instance fields count, and non-public ones only with [SerializeField]; each new
        // child is named after its field, and fields of other types, arrays included, are left
        // alone.
        foreach (var f in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(script) == null)
            {
                if (f.FieldType == typeof(GameObject))
                    f.SetValue(script, Make(f.Name, script.gameObject));
                else if (f.FieldType == typeof(Text) || f.FieldType == typeof(Image))
                    f.SetValue(script, Make(f.Name, script.gameObject).AddComponent(f.FieldType));
            }
        return script;
    }

    static BoxCollider Box(GameObject go, Vector3 size, bool trigger)
    {
        var box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    static Camera MainCamera(float z)
    {
        var cam = Make("Main Camera", null, 0f, z);
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }

    static void Menu()
    {
        var cam = MainCamera(-30f);
        var menu = Wire(Make("MenuPage").AddComponent<MenuPageHandler>());
        menu.NitroEffect_L.SetActive(false);
        menu.NitroEffect_R.SetActive(false);
        var ui = Make("UI").AddComponent<UIHandler>();
        ui.panels = new GameObject[7];
        string[] names = { "Main", "Settings", "Play", "Store", "Panel 4", "Panel 5", "Unlock" };
        for (int i = 0; i < names.Length; i++)
        {
            ui.panels[i] = Make(names[i], ui.gameObject);
            ui.panels[i].SetActive(i == 0);
        }
        ui.panels[2].AddComponent<GameManager>();
        var cars = ui.panels[6].AddComponent<CarSelection>();
        cars.AllButtons = new GameObject[4];
        for (int i = 0; i < 4; i++)
            cars.AllButtons[i] = Make("Car " + i, ui.panels[6], i * 200f);
        Make("City").AddComponent<MenuCityMoment>();
        var claim = Make("Claim Coins").AddComponent<ClaimCoins>();
        claim.CoinParticlesPrefab = (GameObject)Resources.Load("CoinParticles");
        claim.Coin = Make("Coin", claim.gameObject, 0f, 5f);
        claim.MainCamera = cam;
    }

    static void Highway()
    {
        Make("GlobalVariables").AddComponent<GlobalVariables>();
        var handler = Make("GamePlayHandler").AddComponent<HR_GamePlayHandler>();
        handler.mode = mode;
        Make("Music", handler.gameObject).AddComponent<AudioSource>();
        var views = MainCamera(-10f).gameObject.AddComponent<CarCamera>();
        // Only the chase view starts active, matching CarCamera's starting index 0, so the first
        // ChangeCamera hides it and shows the hood view.
        views.views = new[] { Make("Chase View", views.gameObject), Make("Hood View", views.gameObject), Make("Top View", views.gameObject) };
        views.views[1].SetActive(false);
        views.views[2].SetActive(false);

        var dashboard = Wire(Make("Dashboard").AddComponent<RCC_UIDashboardDisplay>());
        dashboard.overTakeTxt.enabled = false;
        Wire(Make("NOS Button", dashboard.gameObject).AddComponent<RCC_UIController_NOS>());

        var canvas = Make("Options Canvas");
        var options = canvas.AddComponent<HR_OptionsHandler>();
        // Set before Wire, which fills only null fields, so the map stays its own root object
        // rather than a fresh child of the canvas.
        options.MultiplayerMap = Make("Mutilpayer_Map");
        options.CountDownNew = new[] { Make("3", canvas), Make("2", canvas), Make("1", canvas), Make("GO", canvas) };
        Wire(options);
        // The pause, button and options objects Wire just made start hidden, as do the four
        // countdown objects 3, 2, 1 and GO.
        foreach (var g in new[] { options.pausedMenu, options.pausedButtons, options.optionsMenu })
            g.SetActive(false);
        foreach (var g in options.CountDownNew)
            g.SetActive(false);
        var help = Make("Help", canvas).AddComponent<HelpText>();
        help.HelpTxt = new[] { Make("Steer Help", help.gameObject).AddComponent<Text>(), Make("NOS Help", help.gameObject).AddComponent<Text>() };

        var revive = Make("Revive Canvas");
        handler.ReviveCanvas = revive.AddComponent<Canvas>();
        handler.ReviveCanvas.enabled = false;
        Wire(revive.AddComponent<HR_ReviveCanvasPage>());

        handler.resultsPanel = Make("Results");
        // The scoreboard's mask image gets MaskPage and starts hidden; the panel itself stays
        // inactive until OnGameOver activates it and asks its scoreboard for the results.
        var board = Wire(handler.resultsPanel.AddComponent<HR_Scoreboard>());
        board.MaskImg.AddComponent<MaskPage>();
        board.MaskImg.SetActive(false);
        handler.resultsPanel.SetActive(false);

        // Starts at x 2, the lane shared by the booster, the coin and the traffic cars at z 200
        // and 260.
        var player = handler.player = Make("Player", null, 2f, 0f);
        player.tag = "Player";
        Box(player, CarSize, false);
        player.AddComponent<RCC_CarControllerV3>().COM = Make("COM", player).transform;
        player.AddComponent<HR_PlayerHandler>();
        // Same-sized trigger child tagged PlayerCar; Collider.attachedRigidbody finds the player's
        // Rigidbody through the parent, and Physics.Step skips pairs whose colliders share a body,
        // so it never meets the player's own box.
        var trigger = Make("Trigger", player);
        trigger.tag = "PlayerCar";
        Box(trigger, CarSize, true);

        var booster = Make("Booster", null, 2f, 30f);
        booster.tag = "Booster";
        Box(booster, Vector3.one, true);
        booster.AddComponent<BoosterHandler>();
        Box(Make("Coin", null, 2f, 45f), Vector3.one, true).gameObject.AddComponent<AddCoins>();
        // Traffic along the scripted run: z 80 to the left, z 120 to the right, z 200 ahead in the
        // player's lane for the high beams, z 260 in that lane, and z 330 in the lane the car
        // moves to after a revive.
        Traffic(-2f, 80f);
        Traffic(6f, 120f);
        Traffic(2f, 200f);
        Traffic(2f, 260f);
        Traffic(-2f, 330f);

        var patterns = Make("Patterns").AddComponent<PatternManager>();
        // Pattern 1 starts active and the other two hidden, the state SetToNextPattern steps on
        // from.
        patterns.patterns = new[] { Make("Pattern 1", patterns.gameObject), Make("Pattern 2", patterns.gameObject), Make("Pattern 3", patterns.gameObject) };
        patterns.patterns[1].SetActive(false);
        patterns.patterns[2].SetActive(false);
        // 20 wide, spanning x -10 to 10, so it crosses every lane at z 150.
        Box(Make("Pattern Trigger", null, 0f, 150f), new Vector3(20f, 4f, 1f), true).gameObject.AddComponent<PatternController>();
    }

    static void Traffic(float x, float z)
    {
        var car = Make("Traffic " + x + " " + z, null, x, z);
        // Traffic cars carry no Rigidbody, so the physics step skips a pair of two of them and
        // reports them only against bodies such as the player's.
        car.layer = TrafficLayer;
        Box(car, CarSize, false);
        car.AddComponent<HR_TrafficCar>();
    }
}
