// The start: plays one session through the game's own code, doing only the engine's part (scenes,
// frames) and the player's (buttons, steering, high beams), and prints what the game shows.
// dotnet run --project example -- [OneWay|TwoWay|TimeAttack|Bomb]
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Program
{
    /// <summary>
    /// Exit code 2 means an unknown mode name and 0 a finished session; with no argument the mode
    /// is OneWay.
    /// </summary>
    public static int Main(string[] args)
    {
        string[] modes = Enum.GetNames(typeof(HR_GamePlayHandler.Mode));
        string name = args.Length > 0 ? args[0] : "OneWay";
        if (!modes.Contains(name))
        {
            Console.Error.WriteLine("Unknown mode '" + name + "'; the modes are: " + string.Join(", ", modes));
            return 2;
        }
        // Set before Play loads the highway, because the highway builder copies Scenes.mode into
        // the handler as it builds the scene.
        Scenes.mode = Enum.Parse<HR_GamePlayHandler.Mode>(name);
        Play();
        return 0;
    }

    static void Say(string line) { Console.WriteLine(line); }

    static string Shown(params GameObject[] objects) { return string.Join(" ", objects.Where(g => g.activeInHierarchy).Select(g => g.name)); }

    static Transform player { get { return HR_GamePlayHandler.Instance.player.transform; } }

    /// <summary>
    /// Runs frames of 1/60 s until the player's z reaches the target, its Rigidbody turns
    /// kinematic, or 3600 frames (one minute of game time) have passed.
    /// </summary>
    internal static void DriveTo(float z)
    {
        for (int frame = 0; player.position.z < z && !player.GetComponent<Rigidbody>().isKinematic && frame < 3600; frame++)
            Time.Run(1f / 60f);
    }

    public static void Play()
    {
        Scenes.Load(0);
        Time.Run(1f);
        var menu = UnityEngine.Object.FindObjectOfType<MenuPageHandler>();
        Say("Scene " + Application.loadedLevelName + ": coins " + menu.Total_Coins_TXT.text);
        menu.OnClick("BTN_PLAY");
        Time.Run(0.5f);
        Say("BTN_PLAY: panel shown " + Shown(UIHandler.Instance.panels));
        // Theme 2 is the highway's build index; OnThemeSelected stores it and loads LoadingPage,
        // so the name printed after 0.1 s should be LoadingPage and the one after two more seconds
        // the highway.
        UnityEngine.Object.FindObjectOfType<GameManager>().OnThemeSelected(2);
        Time.Run(0.1f);
        Say("Theme 2 chosen: scene " + Application.loadedLevelName);
        Time.Run(2f);
        Say("Scene " + Application.loadedLevelName + ", mode " + Scenes.mode);

        var handler = HR_GamePlayHandler.Instance;
        var options = UnityEngine.Object.FindObjectOfType<HR_OptionsHandler>();
        var stats = player.GetComponent<HR_PlayerHandler>();
        // Four one-second rounds sample the countdown objects halfway through each second,
        // matching the four seconds the handler's countdown waits; the extra 0.1 s after them
        // passes that mark.
        for (int i = 0; i < 4; i++)
        {
            Time.Run(0.5f);
            Say("Countdown: " + Shown(options.CountDownNew));
            Time.Run(0.5f);
        }
        Time.Run(0.1f);
        Say("Race started: " + handler.gameStarted);

        var body = player.GetComponent<Rigidbody>();
        var car = player.GetComponent<RCC_CarControllerV3>();
        var dashboard = UnityEngine.Object.FindObjectOfType<RCC_UIDashboardDisplay>();
        // Set once and kept by the physics step: 30 units a second reads as 108 km/h through the
        // controller's speed (30 × 3.6), above the 80 and 100 minimums in
        // HR_HighwayRacerProperties.
        body.velocity = new Vector3(0f, 0f, 30f);
        // The booster's 1-long box starts at z 29.5 and the car's box reaches 2 ahead of its
        // centre, so contact begins once the car passes z 27.5, before this stop at 35.
        DriveTo(35f);
        Say("Booster taken: boosters " + HR_GamePlayHandler.BoosterCount);
        UnityEngine.Object.FindObjectOfType<RCC_UIController_NOS>().OnPointerDown(new PointerEventData());
        Time.Run(0.5f);
        Say("NOS pressed: boosters " + HR_GamePlayHandler.BoosterCount + ", coins " + StoreManager.GET_COINS());
        // The car at x -2, z 80 spans x -3 to -1 and the player 1 to 3, so it is passed without
        // contact.
        DriveTo(83f);
        Say("Passed a car on the left: near misses " + stats.nearMisses + ", overtake text '" + dashboard.overTakeTxt.text + "' shown " + dashboard.overTakeTxt.enabled + ", coins " + StoreManager.GET_COINS());
        options.ResumeGame();
        Time.Run(1f);
        Say("Paused: menu shown " + options.pausedMenu.activeSelf + ", timeScale " + Time.timeScale + ", car at z " + player.position.z.ToString("F0"));
        options.ResumeGame();
        Say("Resumed: menu shown " + options.pausedMenu.activeSelf + ", timeScale " + Time.timeScale);
        DriveTo(150f);
        Say("Passed a car on the right: near misses " + stats.nearMisses + ", score " + stats.score.ToString("F0") + "; pattern shown " + Shown(PatternManager.Instance.patterns));
        // High beams stay on from z 150 to 165, while the car at x 2, z 200 is 35 to 50 ahead in
        // the player's lane; HR_TrafficCar's lane change would move it from x 2 to -2, out of the
        // way.
        car.highBeamHeadLightsOn = true;
        DriveTo(165f);
        car.highBeamHeadLightsOn = false;
        DriveTo(205f);
        Say("High beams: the car ahead changed lane; near misses " + stats.nearMisses);

        // In OneWay and TwoWay the car at x 2, z 260 is in the player's lane, so the drive toward
        // 300 meets it; DriveTo returns early if the body turns kinematic.
        if (Scenes.mode == HR_GamePlayHandler.Mode.OneWay || Scenes.mode == HR_GamePlayHandler.Mode.TwoWay)
        {
            DriveTo(300f);
            Time.Run(0.1f);
            Say("Crash: car stopped at z " + player.position.z.ToString("F0") + ", revive page shown " + handler.ReviveCanvas.enabled);
            UnityEngine.Object.FindObjectOfType<HR_ReviveCanvasPage>().OnWatchVideoBtn();
            // After the revive the car moves to x -2, leaving the lane of the car it hit; the next
            // car in that lane is at z 330, short of the next stop at 400.
            player.position = new Vector3(-2f, 0f, player.position.z);
            Say("Revived by video: revive page shown " + handler.ReviveCanvas.enabled);
            DriveTo(400f);
            Time.Run(0.1f);
            Say("Crash: revive page shown " + handler.ReviveCanvas.enabled + "; the bar is left to run out");
            Time.Run(7f);
        }
        else
        {
            // No traffic runs at x -6: the player's box spans -7 to -5 and the nearest cars, at x
            // -2, span -3 to -1.
            player.position = new Vector3(-6f, 0f, player.position.z);
            if (Scenes.mode == HR_GamePlayHandler.Mode.Bomb)
                body.velocity = new Vector3(0f, 0f, 15f);
            for (int i = 0; i < 15 && !handler.resultsPanel.activeSelf; i++)
            {
                Time.Run(Scenes.mode == HR_GamePlayHandler.Mode.Bomb ? 1f : 10f);
                Say(Scenes.mode == HR_GamePlayHandler.Mode.Bomb ? "Bomb health " + stats.bombHealth.ToString("F0") : "Time left " + stats.timeLeft.ToString("F0"));
            }
            Time.Run(3f);
        }

        var board = handler.resultsPanel.GetComponent<HR_Scoreboard>();
        Say("Results shown " + handler.resultsPanel.activeSelf + ": " + board.Tittle2.text + ", score " + board.totalScore.text + ", distance " + board.totalDistance.text
            + " (" + board.totalDistanceMoney.text + "), near misses " + board.totalNearMiss.text + " (" + board.totalNearMissMoney.text + "), high speed "
            + board.totalOverspeed.text + " s (" + board.totalOverspeedMoney.text + "), opposite direction " + board.totalOppositeDirection.text + " s ("
            + board.totalOppositeDirectionMoney.text + "), reward " + board.RaceReward.text + ", coins " + board.totalMoney.text);
        options.MainMenu();
        Time.Run(0.1f);
        Say("Scene " + Application.loadedLevelName + ": coins " + UnityEngine.Object.FindObjectOfType<MenuPageHandler>().Total_Coins_TXT.text);
    }
}
