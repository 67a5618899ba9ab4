/*
 * Drives the game's menu, lives, fuel and refill-dialog scripts end to end and checks what they
 * leave on screen, in saved preferences and in the captured console log. The constructor clears
 * the engine, deletes every saved preference, sets sand mode and redirects the console, so each
 * test opens from an empty save. A test seeds PlayerPrefs, loads a scene through Scenes, advances
 * time with Scenes.Run, fires handlers by name through Click, then finds objects by name. The
 * engine, preferences, singletons and console are shared by the whole process, so the assembly
 * attribute turns off parallel runs.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game afresh with an empty saved game, loads a scene as the start does and
/// runs the player loop.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Collects console output, including Debug.Log lines, so tests can assert on messages such as
    /// the widget manager's "show ShopPanle".
    /// </summary>
    StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test; the mode is
    /// set explicitly because GaugeShowsFuel switches it to level mode.
    /// </summary>
    public GameTests()
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        ModeInfo.GetSington().gameMode = NowGameMode.SandMode;
        Console.SetOut(log);
    }

    /// <summary>
    /// Returns the first object in Engine.objects with exactly this name, or null, which is what
    /// the Assert.Null checks rely on.
    /// </summary>
    static GameObject Go(string name)
    {
        return Engine.objects.FirstOrDefault(g => g.name == name);
    }

    /// <summary>
    /// Throws NullReferenceException when no object has the name, so a missing object fails the
    /// test at the lookup.
    /// </summary>
    static T Get<T>(string name) where T : Component
    {
        return Go(name).GetComponent<T>();
    }

    static string TextOf(string name)
    {
        return Get<Text>(name).text;
    }

    /// <summary>
    /// Only the x scale is read; the tests treat 0 as hidden and 1 as shown.
    /// </summary>
    static float Scale(string name)
    {
        return Go(name).transform.localScale.x;
    }

    /// <summary>
    /// SendMessage calls the named handler on the object's scripts, passing value when given; the
    /// 0.2 s run afterwards lets timed effects of the click finish before the test looks.
    /// </summary>
    static void Click(string name, string method, object value = null)
    {
        Go(name).SendMessage(method, value);
        Scenes.Run(0.2f);
    }

    /// <summary>
    /// Counts every object whose name starts with "cell" and whose Image is enabled, so a disabled
    /// Image counts as a lost life.
    /// </summary>
    static int LifeCells()
    {
        return Engine.objects.Count(g => g.name.StartsWith("cell") && g.GetComponent<Image>().enabled);
    }

    [Fact]
    public void MenuOpensFromSavedState()
    {
        // A mixer volume of 0.5 is enough to show sound as on, while a music volume of 0 shows
        // music as off.
        PlayerPrefs.SetFloat("MixerVolume", 0.5f);
        PlayerPrefs.SetFloat("MusicVolume", 0);
        // Opening the menu is expected to move canunlock from 1 to 2; hasunlocked leaves free mode
        // unlocked but level mode locked.
        PlayerPrefs.SetInt("canunlock", 1);
        PlayerPrefs.SetInt("hasunlocked", 1);
        Scenes.Cover();
        Scenes.Run(0.1f);
        Assert.Equal(0, Scale("ShowModeButton"));
        Assert.Equal(1, Scale("Cover"));
        Assert.Equal("3000", TextOf("UnlockMoney"));
        Assert.False(Go("LockFreemodeImage").activeSelf);
        Assert.True(Go("LockLevelmodeImage").activeSelf);
        Assert.True(Get<Toggle>("sound").isOn);
        Assert.False(Get<Toggle>("music").isOn);
        Assert.Equal(2, PlayerPrefs.GetInt("canunlock"));
        Assert.NotNull(Go("FreeTips(Clone)"));
        Assert.Contains("load scene Garage additively", log.ToString());
        // The mode buttons appear only by about 1.5 s, and hasad is still 0 then but 1 by 1.7 s.
        Scenes.Run(1.4f);
        Assert.Equal(1, Scale("ShowModeButton"));
        Assert.Equal(0, Scale("hasad"));
        Scenes.Run(0.2f);
        Assert.Equal(1, Scale("hasad"));
    }

    [Fact]
    public void TogglesSaveVolumesAndSettingsOpenAndClose()
    {
        Scenes.Cover();
        Scenes.Run(0.2f);
        // OnSound and OnMusic take the toggle's bool; off stores a volume of 0 and sound back on
        // stores 1.
        Click("Cover", "OnSound", false);
        Click("Cover", "OnMusic", false);
        Assert.Equal(0, PersistentAudioSettings.MixerVolume);
        Assert.Equal(0, PersistentAudioSettings.MusicVolume);
        Click("Cover", "OnSound", true);
        Assert.Equal(1, PersistentAudioSettings.MixerVolume);
        // OnSetting flips the settings panel on each call, while OnCloseSetting only closes it.
        Click("Cover", "OnSetting");
        Assert.Equal(1, Scale("Setting"));
        Click("Cover", "OnSetting");
        Assert.Equal(0, Scale("Setting"));
        Click("Cover", "OnSetting");
        Assert.Equal(1, Scale("Setting"));
        Click("Cover", "OnCloseSetting");
        Assert.Equal(0, Scale("Setting"));
    }

    [Fact]
    public void MenuButtonsOpenPanelsAndScenes()
    {
        Scenes.Cover();
        Scenes.Run(0.2f);
        Click("Cover", "OnFreeMode");
        Assert.Equal(1, Scale("FreeModePanel"));
        Assert.Contains("show menu  Free run Mode", log.ToString());
        Click("Cover", "HideFreePanel");
        Assert.Equal(0, Scale("FreeModePanel"));
        Click("Cover", "OnlevelMode");
        Assert.Equal(1, Scale("LevelModePanel"));
        Click("Cover", "HideLevelPanel");
        Assert.Equal(0, Scale("LevelModePanel"));
        Click("Cover", "OpenInfo");
        Assert.NotNull(Go("InfoContact(Clone)"));
        Click("Cover", "OnHelp");
        Scenes.Run(2);
        Assert.Equal("Help", Application.loadedLevelName);

        Scenes.Cover();
        // The first pro-mode start passes through Loading into ingame at level 1; the second press
        // of the same button leads to Garage.
        Click("Cover", "OnProMode");
        Assert.Equal("ingame", Application.loadedLevelName);
        Assert.Equal(1, Main.Sington().GetUserData().nowlevel);
        Assert.Contains("load scene Loading", log.ToString());
        Scenes.Cover();
        Click("Cover", "OnProMode");
        Assert.Equal("Garage", Application.loadedLevelName);

        // With haslevelunlocked set, level mode switches the game mode and goes to Garage instead
        // of opening its panel.
        PlayerPrefs.SetInt("haslevelunlocked", 1);
        Scenes.Cover();
        Click("Cover", "OnlevelMode");
        Assert.Equal(NowGameMode.LevelMode, ModeInfo.GetSington().gameMode);
        Assert.Equal("Garage", Application.loadedLevelName);
    }

    [Fact]
    public void FreeModeUnlocksForCashOnly()
    {
        PlayerPrefs.SetInt("star", 12);
        PlayerPrefs.SetInt("money", 3500);
        Scenes.Cover();
        Scenes.Run(0.2f);
        Click("Cover", "FreshStarNumber");
        Assert.Equal("12", TextOf("nowStar2"));
        Assert.Equal("/30", TextOf("destStar"));
        Assert.Equal("30", TextOf("destStar3"));
        Assert.Equal("$3.99", TextOf("freeModeFriceText"));
        // Without billingPaid set on SDKManager, a real-money buy leaves free mode locked.
        Click("Cover", "OnRealMoneyBuy");
        Assert.False(ModeInfo.GetSington().IsFreeModeUnlock);

        Click("Cover", "OnFreeMode");
        Click("Cover", "OnCashBuy");
        // 3500 minus the 3000 shown in UnlockMoney leaves 500; a successful buy also closes the
        // panel and plays the Buy sound.
        Assert.Equal(500, Main.Sington().GetUserData().money);
        Assert.True(ModeInfo.GetSington().IsFreeModeUnlock);
        Assert.True(Go("nomalFreemodeImage").activeSelf);
        Assert.Equal(0, Scale("FreeModePanel"));
        Assert.Contains("play Buy", log.ToString());

        // With 500 left the buy fails; confirming the prompt pushes the shop widget, slides the
        // shop in and destroys the prompt.
        Click("Cover", "OnCashBuy");
        Assert.Equal("Not enough cash!\nDo you wanna buy some?", TextOf("InfoWindows"));
        Click("InfoWindows", "OnOK");
        Assert.Contains("show ShopPanle", log.ToString());
        Assert.Equal(1, Scale("Shopmove"));
        Assert.Null(Go("InfoWindows"));

        Click("Cover", "UnlockLevelMode");
        Assert.True(Go("nomallevelmodeImage").activeSelf);
        Assert.Equal(0, Scale("ShowModeButton"));
    }

    [Fact]
    public void LivesBarFollowsSavedLives()
    {
        PlayerPrefs.SetInt("playerLife", 3);
        Scenes.Cover();
        Scenes.Run(0.1f);
        // Right after loading the bar still shows four cells; by 0.6 s it shows the saved three
        // and a countdown under ten minutes.
        Assert.Equal(4, LifeCells());
        Scenes.Run(0.5f);
        Assert.Equal(3, LifeCells());
        Assert.Matches("^09:5\\d$", TextOf("timeText"));
        // A 0.1 s wait lets one life refill within the next run, giving four.
        PPAdder.GetSington().nowLifeWaitTime = 0.1f;
        Scenes.Run(0.3f);
        Assert.Equal(4, LifeCells());
        PlayerPrefs.SetInt("playerLife", 5);
        Scenes.Run(0.3f);
        Assert.Equal("00:00", TextOf("timeText"));
        // Posting OnBuy opens the life-buy canvas here; NotificationsSkipDestroyedObservers checks
        // the same post with the lives bar destroyed.
        NotificationCenter.DefaultCenter.PostNotification(null, "OnBuy");
        Assert.NotNull(Go("PPAddCanvas(Clone)"));

        // A saved real-money life purchase is applied on the next cover load, setting gamePP to
        // 15.
        PlayerPrefs.SetInt("RealMoneyBuyPP", 1);
        Scenes.Cover();
        Scenes.Run(0.1f);
        Assert.Equal(15, Main.Sington().GetUserData().gamePP);
    }

    [Fact]
    public void RefillDialogSellsFuelInGame()
    {
        PlayerPrefs.SetFloat("oil", 20);
        PlayerPrefs.SetInt("money", 7000);
        Scenes.InGame();
        Scenes.Run(1);
        // Opening the dialog shows a $1.99 paid option and a 50% ad reward and makes the car's
        // Rigidbody kinematic.
        Click("OiShowlPanel", "OnBuyOil");
        Assert.Equal("$1.99", TextOf("realMoneyText"));
        Assert.Equal("50%", TextOf("watchAdAwardPesentText"));
        Assert.True(Go("GargeButton1").activeSelf);
        Assert.True(Get<Rigidbody>("UserCar").isKinematic);
        Click("OilAddCanvas(Clone)", "OnRealMoneyBuy");
        Assert.Equal(20, OilAdder.GetSington().OilPesent());

        // The cash refill costs 6000 and adds 50 points: 7000 becomes 1000 and 20 becomes 70; the
        // dialog closes and the car is released.
        Click("OilAddCanvas(Clone)", "moneyBuyOil");
        Assert.Equal(1000, Main.Sington().GetUserData().money);
        Assert.Equal(70, OilAdder.GetSington().OilPesent());
        Assert.Null(Go("OilAddCanvas(Clone)"));
        Assert.False(Get<Rigidbody>("UserCar").isKinematic);

        Click("OiShowlPanel", "OnBuyOil");
        // With 1000 left the cash refill fails with a prompt; the ad reward then yields 100, not
        // 70 plus 50.
        Click("OilAddCanvas(Clone)", "moneyBuyOil");
        Assert.NotNull(Go("InfoWindows"));
        Click("WatchReward", "OnClick");
        Assert.Equal(100, OilAdder.GetSington().OilPesent());
        Assert.Null(Go("OilAddCanvas(Clone)"));

        Click("OiShowlPanel", "OnBuyOil");
        // Going to the garage from the dialog sets postOnBuyOil and loads Garage.
        Click("OilAddCanvas(Clone)", "OnGarage");
        Assert.True(OilAdder.GetSington().postOnBuyOil);
        Assert.Equal("Garage", Application.loadedLevelName);
    }

    [Fact]
    public void GaugeShowsFuel()
    {
        PlayerPrefs.SetFloat("oil", 30);
        Scenes.Cover();
        Scenes.Run(0.3f);
        // 30 saved fuel shows as 30% and a 0.3 fill on the gauge and the first bar, with under two
        // minutes to the next refill.
        Assert.Equal("30%", TextOf("pesentText"));
        Assert.Equal(0.3f, Get<Image>("pesentImage").fillAmount, 3);
        Assert.Equal(0.3f, Get<Image>("oilBar0").fillAmount, 3);
        Assert.Matches("^01:5\\d$", TextOf("remainText"));
        // A 0.1 s wait lets one refill tick through, adding 5 points: 30% becomes 35%.
        OilAdder.GetSington().remainAddoilTime = 0.1f;
        Scenes.Run(0.2f);
        Assert.Equal("35%", TextOf("pesentText"));

        // With forever fuel, the refill button shows ∞ and a full bar and opens no dialog.
        PlayerPrefs.SetInt("isForEverOil", 1);
        Click("OiShowlPanel", "OnBuyOil");
        Assert.Equal("∞", TextOf("pesentText"));
        Assert.Equal(1, Get<Image>("oilBar0").fillAmount);
        Assert.Null(Go("OilAddCanvas(Clone)"));

        ModeInfo.GetSington().gameMode = NowGameMode.LevelMode;
        Scenes.InGame();
        Scenes.Run(0.1f);
        Assert.Equal(0, Scale("OiShowlPanel"));
    }

    [Fact]
    public void LowFuelWarnsUntilRefilledButNotWhileTheDialogIsOpen()
    {
        // At 4% fuel one low-fuel tip appears, the panel's warning sound plays and the device
        // vibrates within two seconds.
        PlayerPrefs.SetFloat("oil", 4);
        Scenes.InGame();
        Scenes.Run(2);
        Assert.Single(Engine.objects, g => g.name == "OilTip(Clone)");
        Assert.True(Get<AudioSource>("OiShowlPanel").isPlaying);
        Assert.Contains("vibrate", log.ToString());

        // The open dialog removes the tip and stops the sound; closing it brings the tip back.
        Click("OiShowlPanel", "OnBuyOil");
        Scenes.Run(1);
        Assert.Null(Go("OilTip(Clone)"));
        Assert.False(Get<AudioSource>("OiShowlPanel").isPlaying);
        Click("OilAddCanvas(Clone)", "OnClose");
        Assert.NotNull(Go("OilTip(Clone)"));

        PlayerPrefs.SetFloat("oil", 50);
        Scenes.Run(0.2f);
        Assert.Null(Go("OilTip(Clone)"));
        Assert.False(Get<AudioSource>("OiShowlPanel").isPlaying);
    }

    [Fact]
    public void LowFuelVibratesEveryTwoSecondsAndAMutedMixerSilencesIt()
    {
        PlayerPrefs.SetFloat("oil", 4);
        PlayerPrefs.SetFloat("MixerVolume", 0);
        Scenes.InGame();
        CarParkGameRule.single.IsInFirstView = true;
        Scenes.Run(5);
        // Five seconds give two vibrations, one per two seconds; a muted mixer silences the sound
        // but not the vibration.
        Assert.Equal(2, Regex.Matches(log.ToString(), "vibrate").Count);
        Assert.False(Get<AudioSource>("OiShowlPanel").isPlaying);
        Assert.NotNull(Go("OilTip_FirstView(Clone)"));
    }

    [Fact]
    public void LifeCellRemovalAndTimeFormats()
    {
        PlayerPrefs.SetInt("playerLife", 5);
        Scenes.Cover();
        Scenes.Run(0.1f);
        LifeSlider lives = Get<LifeSlider>("LifeSlider");
        // With cell 1 turned off by hand, the first AddLife(-1) darkens cell 4 and the second cell
        // 0, leaving cell 3 lit.
        lives.cells[1].enabled = false;
        lives.AddLife(-1);
        Assert.False(lives.cells[4].enabled);
        lives.AddLife(-1);
        Assert.False(lives.cells[0].enabled);
        Assert.True(lives.cells[3].enabled);

        Text text = Get<Text>("timeText");
        // 125 s is 2 min 5 s; 90061 s is one day plus 3661 s, and the expected text shows only the
        // 01:01:01 past the whole day.
        LifeSlider.SetTime(text, 125);
        Assert.Equal("02:05", text.text);
        LifeSlider.SetTime(text, 90061);
        Assert.Equal("01:01:01", text.text);
    }

    [Fact]
    public void RefillDialogMasksFollowBuyState()
    {
        PlayerPrefs.SetFloat("oil", 50);
        Scenes.Cover();
        Click("OiShowlPanel", "OnBuyOil");
        OilAddCanvas dialog = Get<OilAddCanvas>("OilAddCanvas(Clone)");
        Assert.False(dialog.watchADsMask.activeSelf);
        Assert.False(dialog.coinBuyMask.activeSelf);
        // A full tank masks the ad and cash options but not the paid button; a pending paid
        // purchase shows the waiting button and masks the paid one; forever fuel hides the waiting
        // button.
        PlayerPrefs.SetFloat("oil", 100);
        dialog.CheckBuyState();
        Assert.True(dialog.watchADsMask.activeSelf);
        Assert.True(dialog.coinBuyMask.activeSelf);
        Assert.False(dialog.buyButtonMask.activeSelf);
        PlayerPrefs.SetInt("realMoneyBuy_Oil", 1);
        dialog.CheckBuyState();
        Assert.True(dialog.waitBuyButton.activeSelf);
        Assert.True(dialog.buyButtonMask.activeSelf);
        PlayerPrefs.SetInt("isForEverOil", 1);
        dialog.CheckBuyState();
        Assert.False(dialog.waitBuyButton.activeSelf);
    }

    [Fact]
    public void PaidFuelIsForeverAndItsDayRunsOut()
    {
        PlayerPrefs.SetFloat("oil", 10);
        Scenes.InGame();
        Click("OiShowlPanel", "OnBuyOil");
        SDKManager.Instance().billingPaid = true;
        Click("OilAddCanvas(Clone)", "OnRealMoneyBuy");
        // The paid buy grants forever fuel, fills to 100, releases the car and starts a countdown
        // near 86400 s, one day, allowing for elapsed time.
        Assert.True(OilAddCanvas.isForEverOil());
        Assert.Equal(100, OilAdder.GetSington().OilPesent());
        Assert.InRange(OilAdder.GetSington().RemainTime_24Hour, 86000, 86400);
        Assert.False(Get<Rigidbody>("UserCar").isKinematic);
        Assert.Equal("∞", TextOf("pesentText"));

        // With the stored end time set to "1", the remaining time reads 0, and realMoneyBuy_Oil is
        // expected back at 0 after that read.
        PlayerPrefs.SetString("futureTime_24Hour_Oil", "1");
        Assert.Equal(0, OilAdder.GetSington().RemainTime_24Hour);
        Assert.Equal(0, PlayerPrefs.GetInt("realMoneyBuy_Oil"));
    }

    [Fact]
    public void NotificationsSkipDestroyedObservers()
    {
        Scenes.Cover();
        Scenes.Run(0.1f);
        // With the lives bar destroyed, the same OnBuy post opens no life-buy canvas.
        UnityEngine.Object.Destroy(Go("LifeSlider"));
        NotificationCenter.DefaultCenter.PostNotification(null, "OnBuy");
        Assert.Null(Go("PPAddCanvas(Clone)"));
    }
}
