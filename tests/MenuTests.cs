/*
 * Tests the menu scene by loading scene 0, finding its components and stepping simulated time with
 * Time.Run to check timed effects: the coin label, title scaling, music, delayed panel switches,
 * the car's nitro cycle, city scrolling, car button rise, claimed coin particles and theme
 * loading. PlayerPrefs, StoreManager coins, UIHandler.Instance panels and GlobalVariables carry
 * state between the menu code and these checks. The last test runs a whole game with Program.Play
 * and expects it to end back at the menu.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    /// <summary>
    /// Returns the first AudioSource whose clip has the given name and is playing, or null, so
    /// callers can use it both as a truth test and to read the source's settings.
    /// </summary>
    static AudioSource Playing(string clip) { return Object.FindObjectsOfType<AudioSource>().FirstOrDefault(a => a.clip.name == clip && a.isPlaying); }

    [Fact]
    public void MenuStartShowsCoinsControlsTitleAndMusic()
    {
        Load(0);
        StoreManager.ADDCOINS(250);
        var menu = Find<MenuPageHandler>();
        // The default of -1 tells a missing key apart from a stored 0, so this checks that loading
        // the scene wrote 0.
        Assert.Equal(0, PlayerPrefs.GetInt("IngameControl", -1));
        Time.Run(0.1f);
        Assert.Equal("250", menu.Total_Coins_TXT.text);
        // At 0.1 seconds the title is still scaled up; by 0.6 seconds its scale must be exactly
        // one.
        Assert.True(menu.Tittle.transform.localScale.x > 1f);
        Assert.True(Playing("Menu Loop").loop);
        Time.Run(0.5f);
        Assert.Equal(Vector3.one, menu.Tittle.transform.localScale);
        // Reloading scene 0 with the pref set to 1 checks that ControlIndex is read from the
        // stored value.
        PlayerPrefs.SetInt("IngameControl", 1);
        Application.LoadLevel(0);
        Time.Run(0f);
        Assert.Equal(1, GlobalVariables.ControlIndex);
    }

    [Fact]
    public void MenuButtonsOpenTheirPanelAfterTheNavigationTime()
    {
        Load(0);
        var menu = Find<MenuPageHandler>();
        int shown = 0;
        // Each pair is a button name and the only panel index expected afterwards; BTN_Rate and
        // the unknown name are expected to leave panel 6 showing.
        foreach (var (button, panel) in new[] { ("BTN_SETTING", 1), ("BTN_PLAY", 2), ("BTN_STORE", 3), ("BTN_UnlockAutos", 6), ("BTN_Rate", 6), ("NO_SUCH_BUTTON", 6) })
        {
            menu.OnClick(button);
            Time.Run(0.2f);
            // The switch falls between 0.2 and 0.3 seconds after the click: for BTN_SETTING only
            // panel 0 is active at 0.2 s and only panel 1 at 0.3 s.
            Assert.Equal(new[] { shown }, Enumerable.Range(0, 7).Where(i => UIHandler.Instance.panels[i].activeSelf));
            Time.Run(0.1f);
            Assert.Equal(new[] { panel }, Enumerable.Range(0, 7).Where(i => UIHandler.Instance.panels[i].activeSelf));
            shown = panel;
        }
    }

    [Fact]
    public void AddCoinsAddsToTheTotalAndTheLabelFollows()
    {
        Load(0);
        Time.Run(0.1f);
        var menu = Find<MenuPageHandler>();
        // AddCoinsM updates the label at once, while StoreManager.ADDCOINS below needs a frame
        // before the label shows 75.
        menu.AddCoinsM(50);
        Assert.Equal("50", menu.Total_Coins_TXT.text);
        StoreManager.ADDCOINS(25);
        Time.Run(1f / 60f);
        Assert.Equal("75", menu.Total_Coins_TXT.text);
    }

    [Fact]
    public void MenuCarNitroTogglesEverySecondAfterTheTitle()
    {
        Load(0);
        var menu = Find<MenuPageHandler>();
        var silencer = menu.silencerL.transform;
        // The car's silencer has no tween until after 0.5 s; a tween present at 1.2 s has not yet
        // moved it from its 0.7 s height, and the nitro effects, sound and movement follow by 1.7
        // s.
        Time.Run(0.5f);
        Assert.False(menu.silencerL.GetComponent<iTween>());
        Time.Run(0.2f);
        float y = silencer.localPosition.y;
        Time.Run(0.5f);
        Assert.True(menu.silencerL.GetComponent<iTween>() && menu.silencerR.GetComponent<iTween>());
        Assert.Equal(y, silencer.localPosition.y);
        Assert.False(menu.NitroEffect_L.activeSelf);
        Time.Run(0.5f);
        Assert.True(menu.NitroEffect_L.activeSelf && menu.NitroEffect_R.activeSelf);
        Assert.True(Playing("Nitro"));
        y = silencer.localPosition.y;
        Time.Run(1f / 60f);
        Assert.NotEqual(y, silencer.localPosition.y);
        // One second after the nitro starts, both effects are off again.
        Time.Run(1f);
        Assert.False(menu.NitroEffect_L.activeSelf || menu.NitroEffect_R.activeSelf);
    }

    [Fact]
    public void MenuCityMovesEachFrameAndWraps()
    {
        Load(0);
        var city = Find<MenuCityMoment>().transform;
        Time.Run(1f / 60f);
        Assert.Equal(-3f, city.position.z);
        // Placing the city at z -649 makes the next frame's step pass the wrap point, so z resets
        // to 0.
        city.position = new Vector3(0f, 0f, -649f);
        Time.Run(1f / 60f);
        Assert.Equal(0f, city.position.z);
    }

    [Fact]
    public void CarSelectionButtonsRiseOneAfterAnother()
    {
        Load(0);
        Time.Run(0.1f);
        UIHandler.Instance.RequestToEnableObject(6);
        var buttons = Find<CarSelection>().AllButtons;
        // All buttons start at -1000 and rise in order: after 0.15 s the first has moved but the
        // third has not, and 0.5 s later all sit at 0.
        Assert.All(buttons, b => Assert.Equal(-1000f, b.transform.position.y));
        Time.Run(0.15f);
        Assert.True(buttons[0].transform.position.y > -1000f);
        Assert.Equal(-1000f, buttons[2].transform.position.y);
        Time.Run(0.5f);
        Assert.All(buttons, b => Assert.Equal(0f, b.transform.position.y));
    }

    [Fact]
    public void ClaimSendsTenCoinsOneAfterAnotherEachGoneAfterASecond()
    {
        Load(0);
        var claim = Find<ClaimCoins>();
        claim.Claim();
        var coins = Object.FindObjectsOfType<Transform>().Where(t => t.name == "CoinParticles(Clone)").ToArray();
        Assert.Equal(10, coins.Length);
        Time.Run(0.05f);
        // After 0.05 s the first coin has left the coin's position while the tenth has not
        // started.
        Assert.NotEqual(claim.Coin.transform.position, coins[0].position);
        Assert.Equal(claim.Coin.transform.position, coins[9].position);
        Time.Run(1f);
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.name == "CoinParticles(Clone)");
    }

    [Fact]
    public void ThemeButtonLoadsTheLoadingPageThenTheThemeScene()
    {
        Load(0);
        UIHandler.Instance.panels[2].GetComponent<GameManager>().OnThemeSelected(2);
        Time.Run(0f);
        Assert.Equal("LoadingPage", Application.loadedLevelName);
        // The loading page stays up for at least 1.9 s and hands over to scene 2 by 2.1 s.
        Time.Run(1.9f);
        Assert.Equal("LoadingPage", Application.loadedLevelName);
        Time.Run(0.2f);
        Assert.Equal(2, Application.loadedLevel);
        // With no scene name set, the loading page must stay loaded.
        GlobalVariables.sSceneToBeLoaded = string.Empty;
        Application.LoadLevel("LoadingPage");
        Time.Run(3f);
        Assert.Equal("LoadingPage", Application.loadedLevelName);
    }

    [Fact]
    public void TheRunEndsAtTheMenuWithTheCoinTotalTheResultsCredited()
    {
        Load(0);
        Program.Play();
        Assert.Equal("MenuPage", Application.loadedLevelName);
        Assert.Equal(StoreManager.GET_COINS().ToString(), Find<MenuPageHandler>().Total_Coins_TXT.text);
        // The run must credit more than 110 coins, and the menu label must match the stored total.
        Assert.True(StoreManager.GET_COINS() > 110);
    }
}
