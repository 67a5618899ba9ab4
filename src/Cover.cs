/*
 * Runs the title screen. On Start it tweens in the cover and the mode buttons, shows the lock or
 * normal image for each mode from ModeInfo, sets the audio toggles from the saved volumes, and
 * loads the user's current scene. The mode buttons set ModeInfo's gameMode and load a scene
 * through Loading, or show a purchase panel when the mode is still locked. Free mode can be bought
 * with in-game cash or through SDKManager.BillItem, and both routes finish in BuySucceeded.
 * Starting 1.5 seconds after Start, Update checks each frame whether a reward ad is ready and
 * toggles the "hasad" tween when that changes.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using DG.Tweening;
using eeGames.Widget;
using UnityEngine.UI;

public class Cover : SDKComponent
{
    public Toggle music;
    public Toggle sound;
    /// <summary>
    /// OnSetting flips this to show or hide the "Setting" tween, and OnCloseSetting resets it so
    /// the next OnSetting opens the panel again.
    /// </summary>
    bool isSettingOpen = false;
    public Text destStar;
    public Text nowStar;
    public Text destStar2;
    public Text nowStar2;
    public Text destStar3;
    public Text freeModeFriceText;

    public GameObject LockFreemodeImage;
    public GameObject nomalFreemodeImage;

    public GameObject LockLevelmodeImage;
    public GameObject nomallevelmodeImage;

    public string freeModePrice = "$3.99";
    public string freeModeKey = "FreeModeKey_6";

    /// <summary>
    /// Stays false until the 1.5 second delayed call in Start sets it, so Update skips
    /// ManageThreeButton before then.
    /// </summary>
    bool canUpdate = false;

    public Text UnlockMoney;
    public int moneyCount = 3000;
    public GameObject freeTipsPrefabs;

    /// <summary>
    /// Holds the reward-ad readiness last acted on, first read in Start; ManageThreeButton only
    /// changes the "hasad" tween when the live value differs from this.
    /// </summary>
    public bool flag;

    void Awake()
    {
    }

    /// <summary>
    /// Exactly one of the two images is active: the lock image while ModeInfo reports free mode
    /// locked, the normal image once it is unlocked.
    /// </summary>
    public void CheckFreeModeIsUnlock()
    {
        if (ModeInfo.GetSington().IsFreeModeUnlock)
        {
            LockFreemodeImage.SetActive(false);
            nomalFreemodeImage.SetActive(true);
        }
        else
        {
            LockFreemodeImage.SetActive(true);
            nomalFreemodeImage.SetActive(false);
        }
    }

    public void CheckLevelModeIsUnlock()
    {
        if (ModeInfo.GetSington().IsLevelModeUnlock)
        {
            LockLevelmodeImage.SetActive(false);
            nomallevelmodeImage.SetActive(true);
        }
        else
        {
            LockLevelmodeImage.SetActive(true);
            nomallevelmodeImage.SetActive(false);
        }
    }

    /// <summary>
    /// The mode buttons are hidden right away and shown 0.1 seconds later, so they animate in after
    /// the "Cover" tween has started.
    /// </summary>
    void Start()
    {
        UnlockMoney.text = moneyCount.ToString();
        UITween.ShowTween("Cover");
        UITween.SetTweenHide("ShowModeButton");
        flag = SDKManager.Instance().IsRewardAdReady();
        DOVirtual.DelayedCall(0.1f, () => {
            UITween.ShowTween("ShowModeButton");
        });

        CheckFreeModeIsUnlock();
        CheckLevelModeIsUnlock();

        // The toggles are only switched off here, when a saved volume is 0; otherwise they keep
        // the state set in the scene.
        if (PersistentAudioSettings.MixerVolume == 0)
        {
            sound.isOn = false;
        }
        if (PersistentAudioSettings.MusicVolume == 0)
        {
            music.isOn = false;
        }
        Main.Sington();

        MultiSceneManage.GetSingle().LoadScene(Main.Sington().GetUserData().nowScene);
        // A "canunlock" value of 1 shows the free tips once; writing 2 stops later visits from
        // showing them again.
        if (PlayerPrefs.GetInt("canunlock") == 1)
        {
            Instantiate(freeTipsPrefabs);
            PlayerPrefs.SetInt("canunlock", 2);
        }
        //Delay to update
        DOVirtual.DelayedCall(1.5f, () => {
            canUpdate = true;
        });
    }

    /// <summary>
    /// Writes 1 or 0 to the mixer volume, the same value Start reads back to decide the toggle
    /// state.
    /// </summary>
    public void OnSound(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MixerVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MixerVolume = 0;
        }
    }
    public void OnMusic(bool ison)
    {
        if (ison)
        {
            PersistentAudioSettings.MusicVolume = 1;
        }
        else
        {
            PersistentAudioSettings.MusicVolume = 0;
        }
    }

    public void OnSetting()
    {
        if (!isSettingOpen)
        {
            isSettingOpen = true;
            UITween.ShowTween("Setting");
        }
        else
        {
            isSettingOpen = false;
            UITween.HideTween("Setting");
        }
    }
    public void OnCloseSetting()
    {
        isSettingOpen = false;
        UITween.HideTween("Setting");
    }
    public void OnHelp()
    {
        ChangeScene.StartChange("Help", 2f);
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing "FristTime" key, so the very first play sets
    /// level 1 and goes straight to "ingame". Every later play goes to "Garage".
    /// </summary>
    public void OnProMode()
    {
        PlayerPrefs.SetInt("freeMode", 0);
        ModeInfo.GetSington().gameMode = NowGameMode.SandMode;

        if (PlayerPrefs.GetInt("FristTime") == 0)
        {
            PlayerPrefs.SetInt("FristTime", 1);
            Main.Sington().GetUserData().nowlevel = 1;
            Loading.LoadScene("ingame", "Loading");
        }
        else
        {
            Loading.LoadScene("Garage", "Loading");
        }

    }

    public void OnFreeModePlay()
    {
        ModeInfo.GetSington().gameMode = NowGameMode.FreeMode;
        Loading.LoadScene("Garage", "Loading");
    }

    public void OnLevelModePlay()
    {
        ModeInfo.GetSington().gameMode = NowGameMode.LevelMode;
        Loading.LoadScene("Garage", "Loading");
    }

    /// <summary>
    /// When free mode is unlocked this stores freeMode = 1 and opens the garage. Otherwise it shows
    /// the purchase panel and logs which menu was shown.
    /// </summary>
    public void OnFreeMode()
    {
        if (ModeInfo.GetSington().IsFreeModeUnlock)
        {
            PlayerPrefs.SetInt("freeMode", 1);
            ModeInfo.GetSington().gameMode = NowGameMode.FreeMode;
            Loading.LoadScene("Garage", "Loading");
        }
        else
        {
            UITween.ShowTween("FreeModePanel");
            //Add Analys events
            AnalyticsEvent.LogItemShowMenuEvent(" Free run Mode");
        }

    }

    /// <summary>
    /// Follows the same steps as OnFreeMode, including writing freeMode = 1, but reads and sets the
    /// level-mode values.
    /// </summary>
    public void OnlevelMode()
    {
        if (ModeInfo.GetSington().IsLevelModeUnlock)
        {
            PlayerPrefs.SetInt("freeMode", 1);
            ModeInfo.GetSington().gameMode = NowGameMode.LevelMode;
            Loading.LoadScene("Garage", "Loading");
        }
        else
        {
            UITween.ShowTween("LevelModePanel");
            AnalyticsEvent.LogItemShowMenuEvent(" Level Mode");
        }
    }
    public void HideFreePanel()
    {
        UITween.HideTween("FreeModePanel");
    }
    public void HideLevelPanel()
    {
        UITween.HideTween("LevelModePanel");
    }

    /// <summary>
    /// Example: NeedUnlockStar 30 and 12 stars now gives destStar "/30", nowStar "12", nowStar2
    /// "12" and destStar3 "30".
    /// </summary>
    public void FreshStarNumber()
    {
        destStar.text = "/" + GameConfiguration.NeedUnlockStar;
        nowStar.text = GameConfiguration.GetNowUnLockStar().ToString();

        destStar2.text = "/" + GameConfiguration.NeedUnlockStar;
        nowStar2.text = nowStar.text;
        destStar3.text = GameConfiguration.NeedUnlockStar.ToString();

        freeModeFriceText.text = freeModePrice;
    }

    /// <summary>
    /// Example: with money 5000 and moneyCount 3000, the balance drops to 2000 and the unlock
    /// completes. With money 2000, an info window opens, carrying the name "GoShop", which matches
    /// this class's GoShop method.
    /// </summary>
    public void OnCashBuy()
    {
        if (Main.Sington().GetUserData().money >= moneyCount)
        {
            MasterAudio.PlaySound("Buy");
            Main.Sington().GetUserData().money -= moneyCount;
            BuySucceeded();
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop");
        }
    }
    /// <summary>
    /// Passes this component to BillItem; BuySucceeded, the SDKComponent override below, is the
    /// completion step it shares with OnCashBuy.
    /// </summary>
    public void OnRealMoneyBuy()
    {
        SDKManager.Instance().BillItem(this, GetFreeModePurchaseKey());
    }
    /// <summary>
    /// Get real money purchase key for free mode
    /// Because we need to use it repeatedly, so take it out to make the method
    /// </summary>
    public string GetFreeModePurchaseKey()
    {
        return freeModeKey;
    }
    /// <summary>
    /// Sets the unlock flag first, so CheckLevelModeIsUnlock then swaps in the normal image.
    /// </summary>
    public void UnlockLevelMode()
    {
        ModeInfo.GetSington().IsLevelModeUnlock = true;
        UITween.HideTween("LevelModePanel");
        CheckLevelModeIsUnlock();
        UITween.SetTweenTarget("ShowModeButton");
    }
    public void UnlockFreeMode()
    {
        ModeInfo.GetSington().IsFreeModeUnlock = true;
        UITween.HideTween("FreeModePanel");
        CheckFreeModeIsUnlock();
        UITween.SetTweenTarget("ShowModeButton");
    }
    /// <summary>
    /// Saves "hasunlocked" = 1, closes the free panel, and updates the free-mode images from
    /// ModeInfo's current flag.
    /// </summary>
    public override void BuySucceeded()
    {
        PlayerPrefs.SetInt("hasunlocked", 1);
        HideFreePanel();
        CheckFreeModeIsUnlock();
    }

    /// <summary>
    /// Opens the shop widget with its slide tween and closes the free panel that led to this point.
    /// </summary>
    void GoShop()
    {
        WidgetManager.Instance.Push(WidgetName.ShopPanle);
        UITween.ShowTween("Shopmove");
        HideFreePanel();
    }
    public void OpenInfo()
    {
        Instantiate(Resources.Load("InfoContact"));
    }

    /// <summary>
    /// Polled every frame from Update; a change to ready shows the "hasad" tween, and a change to
    /// not ready calls SetTweenTarget on it.
    /// </summary>
    public void ManageThreeButton()
    {
        if (SDKManager.Instance().IsRewardAdReady() != flag)
        {
            flag = SDKManager.Instance().IsRewardAdReady();
            if (flag)
            {
                UITween.SetTweenShow("hasad");
            }
            else
            {
                UITween.SetTweenTarget("hasad");
            }
        }
    }

    void Update()
    {
        if (canUpdate)
        {
            ManageThreeButton();
        }
    }
}
