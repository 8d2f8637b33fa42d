using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using Mode = HR_GamePlayHandler.Mode;

// The engine stand-in is static, like Unity: tests run one at a time, each from a freshly loaded scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest
{
    /// <summary>
    /// The fields reset here are static, so without this a paused timeScale, a booster count, the
    /// multiplayer flag or saved prefs from an earlier test would carry into the next scene.
    /// </summary>
    protected static void Load(int scene, Mode mode = Mode.OneWay, int theme = 2)
    {
        PlayerPrefs.DeleteAll();
        Time.timeScale = 1f;
        GameManager.theme = theme;
        HR_GamePlayHandler.BoosterCount = 0;
        HR_PlayerHandler.isMultiplayer = false;
        GlobalVariables.sSceneToBeLoaded = "MenuPage";
        Scenes.mode = mode;
        Scenes.Load(scene);
    }

    /// <summary>The highway after its countdown, the car at x, z driving forward at v m/s.</summary>
    protected static void Race(Mode mode = Mode.OneWay, float z = 0f, float v = 30f, float x = 2f, int theme = 2)
    {
        // 4.1 s is the point where the countdown test below first sees the race started (it has
        // not at 3.5 s).
        Load(2, mode, theme);
        Time.Run(4.1f);
        Car.position = new Vector3(x, 0f, z);
        Body.velocity = new Vector3(0f, 0f, v);
    }

    /// <summary>
    /// Read from the static Instance on each call, so after RestartGame or ContinueGame it gives
    /// the new scene's handler; tests keep the old one in a local to compare.
    /// </summary>
    protected static HR_GamePlayHandler Handler { get { return HR_GamePlayHandler.Instance; } }
    protected static Transform Car { get { return Handler.player.transform; } }
    protected static Rigidbody Body { get { return Car.GetComponent<Rigidbody>(); } }
    protected static HR_PlayerHandler Stats { get { return Car.GetComponent<HR_PlayerHandler>(); } }
    protected static T Find<T>() where T : Object { return Object.FindObjectOfType<T>(); }
    protected static void DriveTo(float z) { Program.DriveTo(z); }
}

public class HighwayTests : SceneTest
{
    /// <summary>
    /// includeInactive is true so the marker and its text are found while their objects are
    /// inactive; the marker test activates it itself.
    /// </summary>
    static HR_Viewport Marker() { return Find<RCC_UIDashboardDisplay>().gameObject.GetComponentInChildren<HR_Viewport>(true); }
    static Text NearMissText() { return Marker().gameObject.GetComponentInChildren<Text>(true); }

    [Fact]
    public void CountdownShowsEachNumberForASecondThenTheRaceStarts()
    {
        Load(2);
        var countdown = Find<HR_OptionsHandler>().CountDownNew;
        // Checks fall at 0.5, 1.5, 2.5 and 3.5 s, the middle of each second, so at check i only
        // countdown[i] may be active.
        for (int i = 0; i < 4; i++)
        {
            Time.Run(i == 0 ? 0.5f : 1f);
            Assert.Equal(new[] { i }, Enumerable.Range(0, 4).Where(n => countdown[n].activeSelf));
        }
        Assert.False(Handler.gameStarted);
        // 0.6 s more brings the total to 4.1 s, by which every number is hidden and the race has
        // started.
        Time.Run(0.6f);
        Assert.DoesNotContain(countdown, g => g.activeSelf);
        Assert.True(Handler.gameStarted);
        // GameObject.Find sees only active objects: with the default theme 2 no Mutilpayer_Map is
        // found, while a load with theme 100 has one within 0.1 s.
        Assert.False(GameObject.Find("Mutilpayer_Map"));
        Load(2, theme: 100);
        Time.Run(0.1f);
        Assert.True(GameObject.Find("Mutilpayer_Map"));
    }

    [Fact]
    public void PauseMutesAudioAndHoldsTimeResumeRestores()
    {
        Load(2);
        Time.Run(1.5f);
        var options = Find<HR_OptionsHandler>();
        var music = Handler.gameObject.GetComponentInChildren<AudioSource>();
        // An AudioSource under the car, so the test can see that pausing mutes sources beyond the
        // music.
        var engine = Scenes.Make("Engine", Car.gameObject).AddComponent<AudioSource>();
        // ResumeGame toggles: called while running it pauses, called again it resumes.
        options.ResumeGame();
        Time.Run(5f);
        Assert.True(options.pausedMenu.activeSelf && options.pausedButtons.activeSelf && engine.mute);
        Assert.Equal(0.1f, music.volume);
        Assert.Equal(0f, Time.timeScale);
        Assert.False(Handler.gameStarted);
        Assert.True(options.CountDownNew[1].activeSelf);
        options.ResumeGame();
        Assert.False(options.pausedMenu.activeSelf || options.pausedButtons.activeSelf || engine.mute);
        Assert.Equal(0.35f, music.volume);
        Assert.Equal(1f, Time.timeScale);
        // 1.5 s before the pause plus 2.6 s after it gives the 4.1 s after which the race has
        // started.
        Time.Run(2.6f);
        Assert.True(Handler.gameStarted);
    }

    [Fact]
    public void OptionsMenuCameraRestartAndMainMenuButtons()
    {
        Race();
        var options = Find<HR_OptionsHandler>();
        options.OptionsMenu(true);
        Assert.True(options.optionsMenu.activeSelf && !options.pausedButtons.activeSelf);
        options.OptionsMenu(false);
        Assert.True(!options.optionsMenu.activeSelf && options.pausedButtons.activeSelf);
        // From the starting view, ChangeCamera leaves only the second of the three views active.
        options.ChangeCamera();
        Assert.Equal(new[] { false, true, false }, Find<CarCamera>().views.Select(v => v.activeSelf));
        var before = Handler;
        // Zeroed before the restart to check that the reload puts timeScale back to 1.
        Time.timeScale = 0f;
        options.RestartGame();
        Time.Run(0.1f);
        Assert.NotSame(before, Handler);
        Assert.Equal(2, Application.loadedLevel);
        Assert.Equal(1f, Time.timeScale);
        Find<HR_OptionsHandler>().MainMenu();
        // Run(0) runs no frame but still carries out the load asked for, because Run calls
        // EndFrame first.
        Time.Run(0f);
        Assert.Equal("MenuPage", Application.loadedLevelName);
    }

    [Fact]
    public void DrivingAtSpeedEarnsScoreDistanceAndHighSpeedTime()
    {
        Race(v: 30f);
        // The baseline is read after one frame, and the whole next second is measured from it.
        Time.Run(1f / 60f);
        float z = Car.position.z, distance = Stats.distance, score = Stats.score;
        Time.Run(1f);
        // 30 m/s is 108 km/h, and the expected gain over that second is 108 × 0.05 = 5.4 points;
        // distance is counted in kilometres, metres moved divided by 1000.
        Assert.Equal(108f * 0.05f, Stats.score - score, 0.1f);
        Assert.Equal((Car.position.z - z) / 1000f, Stats.distance - distance, 0.0001f);
        Assert.Equal(1f, Stats.highSpeedTotal, 0.05f);
        // At 20 m/s (72 km/h) the score stops growing and the current high-speed run drops to 0.
        Body.velocity = new Vector3(0f, 0f, 20f);
        score = Stats.score;
        Time.Run(0.5f);
        Assert.Equal(score, Stats.score);
        Assert.Equal(0f, Stats.highSpeedCurrent);
    }

    [Fact]
    public void OppositeDirectionTimeCountsInTwoWayOnTheLeftOnly()
    {
        // x −6 is the left side; in TwoWay 1 s there adds about 1 s of opposite-direction time,
        // and after moving to x 6 the current run is 0 while the total keeps its second.
        Race(Mode.TwoWay, x: -6f, v: 20f);
        Time.Run(1f);
        Assert.Equal(1f, Stats.opposideDirectionTotal, 0.05f);
        Car.position = new Vector3(6f, 0f, Car.position.z);
        Time.Run(0.5f);
        Assert.Equal(0f, Stats.opposideDirectionCurrent);
        Assert.Equal(1f, Stats.opposideDirectionTotal, 0.05f);
    }

    [Fact]
    public void TimeAttackClockRunsDownThenEndsTheGame()
    {
        Race(Mode.TimeAttack, x: -6f);
        // After 50 s the clock reads 50, so it started near 100 s; 50.2 s more takes it to 0 and
        // opens the results.
        Time.Run(50f);
        Assert.Equal(50f, Stats.timeLeft, 0.2f);
        Assert.False(Handler.resultsPanel.activeSelf);
        Time.Run(50.2f);
        Assert.Equal(0f, Stats.timeLeft);
        Assert.True(Handler.resultsPanel.activeSelf);
    }

    [Fact]
    public void BombArmsAboveEightyDrainsBelowThenExplodes()
    {
        // 15 m/s is 54 km/h and 30 m/s is 108 km/h, so the eighty of the test name lies between
        // them; before arming, a second at 54 km/h leaves the health at 100.
        Race(Mode.Bomb, x: -6f, v: 15f);
        Time.Run(1f);
        Assert.Equal(100f, Stats.bombHealth);
        Body.velocity = new Vector3(0f, 0f, 30f);
        Time.Run(0.1f);
        Body.velocity = new Vector3(0f, 0f, 15f);
        // Once armed, a second back at 54 km/h takes 10 off, so the remaining 90 run out in 9 s
        // and 9.2 s leaves a margin; the results open about 2 s after the explosion.
        Time.Run(1f);
        Assert.Equal(90f, Stats.bombHealth, 0.3f);
        Time.Run(9.2f);
        Assert.Equal(0f, Stats.bombHealth);
        Assert.True(GameObject.Find("Explosion(Clone)") && Body.isKinematic);
        Assert.False(Handler.resultsPanel.activeSelf);
        Time.Run(2.1f);
        Assert.True(Handler.resultsPanel.activeSelf);
    }

    [Fact]
    public void PassingTrafficGivesNearMissesComboAndOvertakeBonus()
    {
        Race(z: 60f);
        var dashboard = Find<RCC_UIDashboardDisplay>();
        var text = NearMissText();
        // The first pass gives one near miss, an overtake count of 10, 100 coins and "+ 100"; the
        // "+10" overtake label is hidden again within 0.55 s.
        DriveTo(83f);
        Assert.Equal(1, Stats.nearMisses);
        Assert.Equal(10, Stats.overTakeCount);
        Assert.Equal(100, StoreManager.GET_COINS());
        Assert.Equal("+ 100", text.text);
        Assert.True(dashboard.overTakeTxt.enabled && dashboard.overTakeTxt.text == "+10");
        Time.Run(0.55f);
        Assert.False(dashboard.overTakeTxt.enabled);
        // The second pass makes a combo of 2 and shows "+ 133" but credits no more coins; 2.1 s
        // without a pass resets the combo to 0.
        DriveTo(123f);
        Assert.Equal(2, Stats.combo);
        Assert.Equal(11, Stats.overTakeCount);
        Assert.Equal("+ 133", text.text);
        Assert.Equal(100, StoreManager.GET_COINS());
        Assert.True(Stats.score > 233f);
        Time.Run(2.1f);
        Assert.Equal(0, Stats.combo);
    }

    [Fact]
    public void NearMissRules_SlowPassIsDroppedAndTheBonusCapsAtTwenty()
    {
        // At 20 m/s the same pass gives no near miss at all.
        Race(z: 60f, v: 20f);
        DriveTo(83f);
        Assert.Equal(0, Stats.nearMisses);
        Race(z: 60f);
        // From combo 29 the pass makes it 30, yet the text shows "+ 2000", the cap at twenty of
        // the test name (20 × 100).
        Stats.combo = 29;
        DriveTo(83f);
        Assert.Equal(30, Stats.maxCombo);
        Assert.Equal("+ 2000", NearMissText().text);
    }

    [Fact]
    public void HighBeamsMoveTheCarAheadOneLaneOver()
    {
        Race(z: 150f);
        // This car is in the player's lane at x 2; with the high beams on it moves to x −2 within
        // 0.1 s.
        var ahead = GameObject.Find("Traffic 2 200").transform;
        DriveTo(165f);
        Assert.Equal(2f, ahead.position.x);
        Car.GetComponent<RCC_CarControllerV3>().highBeamHeadLightsOn = true;
        Time.Run(0.1f);
        Assert.Equal(-2f, ahead.position.x);
    }

    [Fact]
    public void TwoCrashesOpenTheRevivePageTheThirdEndsTheGame()
    {
        Race(z: 240f);
        // Each round crashes at the same place and the car turns kinematic; the first two crashes
        // enable the revive page, the third opens the results, and OnContinue plus the reset to z
        // 240 set up the next round.
        for (int crash = 1; crash <= 3; crash++)
        {
            DriveTo(260f);
            Time.Run(0.1f);
            Assert.True(Body.isKinematic);
            Assert.Equal(crash < 3, Handler.ReviveCanvas.enabled);
            Assert.Equal(crash == 3, Handler.resultsPanel.activeSelf);
            Find<HR_ReviveCanvasPage>().OnContinue();
            Car.position = new Vector3(2f, 0f, 240f);
        }
    }

    [Fact]
    public void CrashRules_SoftImpactBombAndMultiplayerTheme()
    {
        // At 15 m/s the same crash leaves the body non-kinematic; in Bomb mode it takes 14 to 15
        // off the bomb's 100; with theme 100 neither the stop nor the revive page follows.
        Race(z: 240f, v: 15f);
        DriveTo(260f);
        Assert.False(Body.isKinematic);
        Race(Mode.Bomb, z: 240f);
        DriveTo(260f);
        Assert.InRange(Stats.bombHealth, 85f, 86f);
        Race(z: 240f, theme: 100);
        DriveTo(260f);
        Time.Run(0.1f);
        Assert.False(Body.isKinematic || Handler.ReviveCanvas.enabled);
    }

    [Fact]
    public void ReviveBarRunsOutToGameOver()
    {
        Race(z: 240f);
        DriveTo(260f);
        var page = Find<HR_ReviveCanvasPage>();
        // After 1 s the bar is between 0.75 and 0.85, near a fifth gone; 5 s more empty it, which
        // closes the revive page and opens the results.
        Time.Run(1f);
        Assert.InRange(page.fillBar.fillAmount, 0.75f, 0.85f);
        Assert.False(Handler.resultsPanel.activeSelf);
        Time.Run(5f);
        Assert.False(Handler.ReviveCanvas.enabled);
        Assert.True(Handler.resultsPanel.activeSelf);
    }

    [Fact]
    public void ReviveVideoGoesOnCancelEndsTheGame()
    {
        Race(z: 240f);
        DriveTo(260f);
        Time.Run(1f);
        // Watching the video continues at once; on the next crash the bar starts again from nearly
        // full, and OnCancelBtn ends the game.
        Find<HR_ReviveCanvasPage>().OnWatchVideoBtn();
        Assert.False(Handler.ReviveCanvas.enabled || Body.isKinematic);
        Car.position = new Vector3(2f, 0f, 240f);
        DriveTo(260f);
        Time.Run(0.1f);
        Assert.True(Find<HR_ReviveCanvasPage>().fillBar.fillAmount > 0.95f);
        Find<HR_ReviveCanvasPage>().OnCancelBtn();
        Time.Run(0.1f);
        Assert.False(Handler.ReviveCanvas.enabled);
        Assert.True(Handler.resultsPanel.activeSelf);
    }

    [Fact]
    public void BoosterPickupAndNosButton()
    {
        Race(z: 20f);
        var booster = GameObject.Find("Booster");
        // The pickup raises the count from 0 to 1 and hides the booster; picked up again with 3 it
        // stays 3.
        DriveTo(33f);
        Assert.Equal(1, HR_GamePlayHandler.BoosterCount);
        Assert.False(booster.activeSelf);
        booster.SetActive(true);
        HR_GamePlayHandler.BoosterCount = 3;
        Car.position = new Vector3(2f, 0f, 20f);
        DriveTo(33f);
        Assert.Equal(3, HR_GamePlayHandler.BoosterCount);
        var nos = Find<RCC_UIController_NOS>();
        // A press spends one booster (3 to 2) and sets the fill to 0.48; the input is near 0.6
        // after 0.2 s, the press is over by 3.1 s and the input is 0 by 3.4 s; with no boosters a
        // press does nothing.
        nos.OnPointerDown(new PointerEventData());
        Assert.Equal(2, HR_GamePlayHandler.BoosterCount);
        Assert.Equal(0.48f, nos.BoosterImg.fillAmount);
        Time.Run(0.2f);
        Assert.Equal(0.6f, nos.input, 0.07f);
        Time.Run(2.9f);
        Assert.False(nos.pressing);
        Time.Run(0.3f);
        Assert.Equal(0f, nos.input);
        HR_GamePlayHandler.BoosterCount = 0;
        nos.OnPointerDown(new PointerEventData());
        Assert.False(nos.pressing);
    }

    [Fact]
    public void CoinPickupAddsTenThenFliesUpAndComesBack()
    {
        Race(z: 38f);
        var coin = GameObject.Find("Coin").transform;
        // The coin adds 10; by 1.5 s it is above y 50 and shrunk, and by 3.1 s it is back at (2,
        // 0, 45) at full scale.
        DriveTo(44f);
        Assert.Equal(10, StoreManager.GET_COINS());
        Time.Run(1.5f);
        Assert.True(coin.position.y > 50f && coin.localScale.x < 1f);
        Time.Run(1.6f);
        Assert.Equal(new Vector3(2f, 0f, 45f), coin.localPosition);
        Assert.Equal(Vector3.one, coin.localScale);
    }

    [Fact]
    public void PatternTriggerShowsTheNextPatternOnce()
    {
        Race(z: 140f);
        var patterns = PatternManager.Instance.patterns;
        // The trigger shows the second of three patterns and turns its own collider off, so a
        // second pass leaves the patterns as they are.
        DriveTo(150f);
        Assert.Equal(new[] { false, true, false }, patterns.Select(p => p.activeSelf));
        Assert.False(GameObject.Find("Pattern Trigger").GetComponent<BoxCollider>().enabled);
        Car.position = new Vector3(2f, 0f, 140f);
        DriveTo(150f);
        Assert.Equal(new[] { false, true, false }, patterns.Select(p => p.activeSelf));
    }

    [Fact]
    public void GameOverShowsTheResultsAndCreditsTheEarnings()
    {
        // Speed 0 keeps the car still, so the stats set below are the ones shown.
        Race(v: 0f);
        StoreManager.ADDCOINS(1000);
        var s = Stats;
        s.score = 1234.6f;
        s.distance = 2.75f;
        s.nearMisses = 3;
        s.highSpeedTotal = 12.34f;
        s.opposideDirectionTotal = 5f;
        s.OnGameOver();
        Time.Run(0.1f);
        var b = Find<HR_Scoreboard>();
        // Earnings traced from the set values: 2.75 km gives 275 (100 per km), 3 near misses 75
        // (25 each), 12.34 s over speed 123 (10 per s, cut down), 5 s opposite 75 (15 per s); the
        // score 1234.6 shows as 1234, cut down rather than rounded.
        Assert.Equal(new[] { "1234", "2.75", "3", "12.3", "5.0", "275", "75", "123", "75", "1473", "Game Over" },
            new[] { b.totalScore, b.totalDistance, b.totalNearMiss, b.totalOverspeed, b.totalOppositeDirection, b.totalDistanceMoney,
                b.totalNearMissMoney, b.totalOverspeedMoney, b.totalOppositeDirectionMoney, b.totalMoney, b.Tittle2 }.Select(t => t.text));
        Assert.InRange(int.Parse(b.RaceReward.text), 300, 499);
        // DisplayResults leaves the mask as it finds it, and with MaskImg null it still runs and
        // rewrites the score.
        Assert.True(b.MaskImg.activeSelf);
        b.MaskImg.SetActive(false);
        b.DisplayResults();
        Assert.False(b.MaskImg.activeSelf);
        b.MaskImg = null;
        s.score = 99f;
        b.DisplayResults();
        Assert.Equal("99", b.totalScore.text);
    }

    [Fact]
    public void MultiplayerThemeResultsShowTheRank()
    {
        Race(v: 0f, theme: 100);
        // Set only for the first game; the second Race goes through Load, which clears it, and
        // that game shows 2nd rank and a reward of 0.
        HR_PlayerHandler.isMultiplayer = true;
        Stats.OnGameOver();
        Time.Run(0.1f);
        Assert.Equal("1 st Rank", Find<HR_Scoreboard>().Rank.text);
        Assert.Equal(StoreManager.RewardAmount, StoreManager.GET_COINS());
        Race(v: 0f, theme: 100);
        Stats.OnGameOver();
        Time.Run(0.1f);
        Assert.Equal("2 nd Rank", Find<HR_Scoreboard>().Rank.text);
        Assert.Equal("0", Find<HR_Scoreboard>().RaceReward.text);
    }

    [Fact]
    public void NearMissMarkerSitsOneUnitBesideTheCarOnScreen()
    {
        Race(v: 0f);
        var marker = Marker();
        // Activated by hand since no near miss happens at speed 0; two frames let it follow the
        // car after each change of side.
        marker.gameObject.SetActive(true);
        foreach (bool left in new[] { true, false })
        {
            marker.leftSide = left;
            Time.Run(2f / 60f);
            Assert.Equal(Camera.main.WorldToScreenPoint(Car.position + new Vector3(left ? -1f : 1f, 0f, 0f)), marker.transform.position);
        }
    }

    [Fact]
    public void SavePointPanelDrainsThenExitsAndContinueReloadsTheLevel()
    {
        Load(2);
        // After 1 s the panel's bar is at 0.8 to 0.83 and 5 s more hide the panel; ContinueGame
        // reloads level 2, and the panel, part of the old scene, then counts as false.
        var panel = Scenes.Make("Save Point").AddComponent<SavePointPanel>();
        panel.fillBar = Scenes.Make("Bar", panel.gameObject).AddComponent<Image>();
        Time.Run(1f);
        Assert.InRange(panel.fillBar.fillAmount, 0.8f, 0.83f);
        Time.Run(5f);
        Assert.False(panel.gameObject.activeSelf);
        var before = Handler;
        panel.ContinueGame();
        Time.Run(0f);
        Assert.False(panel);
        Assert.NotSame(before, Handler);
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void GlobalVariablesResetAtStartMapRangesAndSetTaggedAudio()
    {
        Load(2);
        GlobalVariables.NoofLives = 0;
        GlobalVariables.AIVechileSpeed = 0f;
        GlobalVariables.DistanceTravelled = 9f;
        // After 0.1 s the scene's start has put the three values back: 3 lives, AI speed 11,
        // distance 0.
        Time.Run(0.1f);
        Assert.Equal(3, GlobalVariables.NoofLives);
        Assert.Equal(11f, GlobalVariables.AIVechileSpeed);
        Assert.Equal(0f, GlobalVariables.DistanceTravelled);
        // 5 is halfway from 0 to 10, so it maps to halfway from 100 to 200, which is 150.
        Assert.Equal(150f, GlobalVariables.MapK(0f, 10f, 5f, 100f, 200f));
        var sound = Scenes.Make("Sound");
        sound.tag = "Sound";
        var source = sound.AddComponent<AudioSource>();
        // A tagged object with no AudioSource, so the two calls must pass over it without failing.
        Scenes.Make("Silent").tag = "Sound";
        GlobalVariables.SetVolumeTo("Sound", 0.5f);
        GlobalVariables.MuteAS("Sound", true);
        Assert.True(source.volume == 0.5f && source.mute);
    }

    [Fact]
    public void HelpTextsShowOnFirstLaunchOnly()
    {
        Load(2);
        var help = Find<HelpText>();
        // The texts stay hidden until about 3 s (none at 2.9, all at 3.1, each with an iTween),
        // and the help object is hidden by 9.1 s; the restart goes through RestartGame, not Load
        // and its resets, and the texts do not show again.
        Time.Run(2.9f);
        Assert.DoesNotContain(help.HelpTxt, t => t.gameObject.activeSelf);
        Time.Run(0.2f);
        Assert.All(help.HelpTxt, t => Assert.True(t.gameObject.activeSelf && t.GetComponent<iTween>()));
        Time.Run(6f);
        Assert.False(help.gameObject.activeSelf);
        Find<HR_OptionsHandler>().RestartGame();
        Time.Run(4f);
        Assert.DoesNotContain(Find<HelpText>().HelpTxt, t => t.gameObject.activeSelf);
    }
}
