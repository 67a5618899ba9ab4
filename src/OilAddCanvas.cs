/*
 * Runs the oil refill popup, which offers three routes: a reward ad, in-game money, or a
 * real-money purchase. The purchase goes through SDKManager.BillItem and completes in
 * BuySucceeded, which grants permanent oil. Start connects the ad button, freezes the player's car
 * in the ingame scene, and sets the button masks through CheckBuyState, which also runs on
 * notification. Each successful route gives control back to the car and ends in OnClose. OnClose
 * sets postOnBuyOil, posts "SetOilDestroy" for the HUD, unfreezes the car and destroys the canvas.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using DarkTonic.MasterAudio;
using eeGames.Widget;
using UnityEngine.UI;

public class OilAddCanvas : SDKComponent
{
    /// <summary>
    /// CloudBridge Bug: sms payment maybe sucess and send a restore message later
    /// sometimes sms payment maybe fail and send a restore message later
    /// 
    /// This bug causes users maybe get an unpredictable contend
    /// 
    /// So when BuySucceeded, PlayerPrefs must be set
    /// </summary>
    public static readonly string isForEverOilPrefsKey = "isForEverOil";
    /// <summary>
    /// Start sets its completion action to SuccessWatchADs and its click action to
    /// OnClickWatchVideo.
    /// </summary>
    public RewardWatchAdButton WatchReward;
    public GameObject watchADsMask;
    public GameObject buyButtonMask;
    public GameObject buyButton;
    public GameObject waitBuyButton;
    public Text remainTime_24Hour;
    public Text remainTime_OneLife;
    public float watchAdAwardPesent = 50;
    public Text watchAdAwardPesentText;
    public GameObject garageButton;

    public Text realMoneyText;
    /// <summary>
    /// Price in in-game money for one moneyBuyOil refill, which passes moneyAwardPesent to
    /// OilAdder.
    /// </summary>
    public int moneyCount = 6000;
    public GameObject coinBuyMask;
    public GameObject GargeButton1;

    public List<PropertyDisplayer> oilStates = new List<PropertyDisplayer>();     //油量条

    public string oilPrice="$1.99";
    public string oilKey="OilKey_2.99";

    public float moneyAwardPesent = 50;

    void Start()
    {
        if (WatchReward != null)
        {
            WatchReward.finishWatchAdAction = SuccessWatchADs;
            WatchReward.availableActionButton = OnClickWatchVideo;
        }

        if (Application.loadedLevelName == "ingame")
        {
            GargeButton1.SetActive(true);
            // A zero velocity plus a kinematic Rigidbody holds the car still while the popup is
            // open; OnClose restores isKinematic = false.
            if (CarParkGameRule.single.userCar != null)
            {
                CarParkGameRule.single.userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
                CarParkGameRule.single.userCar.GetComponent<Rigidbody>().isKinematic = true;
            }
        }
        else
        {
            GargeButton1.SetActive(false);
        }
        CheckBuyState();
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckBuyState");
        StartFreshData();
    }

    public void StartFreshData()
    {
        if (watchAdAwardPesentText != null)
        {
            watchAdAwardPesentText.text = watchAdAwardPesent.ToString() + "%";
        }
        realMoneyText.text = oilPrice;
    }

    /// <summary>
    /// Opens the shop, adding the "Shopmove" tween when the scene name contains "ingame", then
    /// closes this canvas. The "GoShop" name is passed to InfoWindowsCtrl by moneyBuyOil.
    /// </summary>
    void GoShop()
    {
        if (Application.loadedLevelName.Contains("ingame"))
        {
            WidgetManager.Instance.Push(WidgetName.ShopPanle);
            UITween.ShowTween("Shopmove");
        }
        else
        {
            WidgetManager.Instance.Push(WidgetName.ShopPanle);
        }
        OnClose();
    }
    /// <summary>
    /// After a real-money purchase, both the ad and buy masks are on, and the wait button shows
    /// unless oil is permanent. Otherwise the buy mask is off, and the ad and coin masks are on
    /// only while oil is full.
    /// </summary>
    public void CheckBuyState()
    {
        if (PlayerPrefs.GetInt(OilAdder.GetSington().realMoneyBuy_Oil) == 1)
        {
            waitBuyButton.SetActive(!isForEverOil());
            watchADsMask.SetActive(true);
            buyButtonMask.SetActive(true);
        }
        else
        {
            waitBuyButton.SetActive(false);
            buyButtonMask.SetActive(false);
            if (OilAdder.GetSington().OilIsFull())
            {
                watchADsMask.SetActive(true);
                coinBuyMask.SetActive(true);
            }
            else
            {
                watchADsMask.SetActive(false);
                coinBuyMask.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Refreshes the countdowns and the bars every frame while the canvas exists.
    /// </summary>
    public void Update()
    {
        FreshTime();
        float oilPecent = OilAdder.GetSington().OilPesent();
        PropertyDisplayer.Fill(oilStates, Mathf.RoundToInt(oilPecent));
    }
    /// <summary>
    /// When oil is full the per-refill countdown shows zero; the 24-hour countdown is always taken
    /// from OilAdder.
    /// </summary>
    public void FreshTime()
    {
        if (!OilAdder.GetSington().OilIsFull())
        {
            OilAdder.GetSington().SetTime(remainTime_OneLife, OilAdder.GetSington().remainAddoilTime);
        }
        else
        {
            OilAdder.GetSington().SetTime(remainTime_OneLife, 0);
        }

        OilAdder.GetSington().SetTime(remainTime_24Hour, OilAdder.GetSington().RemainTime_24Hour);
    }

    public void OnRealMoneyBuy()
    {
        SDKManager.Instance().BillItem(this, oilKey);
        AnalyticsEvent.LogItemClickEvent("add oil", "ByDollar");
    }
    /// <summary>
    /// Is user prower 
    /// </summary>
    public static bool isForEverOil()
    {
        return PlayerPrefs.GetInt(isForEverOilPrefsKey, 0) == 1;
    }
    /// <summary>
    /// The permanent-oil pref is written first, as the summary on the key requires. The 24-hour
    /// deadline is a number of seconds: day 10 at 06:00 gives 10×86400 + 21600 + 86400 = 972000.
    /// Destroy takes effect at the end of the frame, so the lines after OnClose still run.
    /// </summary>
    public override void BuySucceeded()
    {
        MasterAudio.PlaySound("Buy");
        PlayerPrefs.SetInt(isForEverOilPrefsKey, 1);
        PlayerPrefs.SetInt(OilAdder.GetSington().realMoneyBuy_Oil, 1);
        PlayerPrefs.SetString(OilAdder.GetSington().futureTime_24Hour_Oil, (DateTime.Now.DayOfYear * 86400 + DateTime.Now.TimeOfDay.TotalSeconds + 86400d).ToString());
        OilAdder.GetSington().WatchADsdPlayerLife(Main.Sington().GetUserData().MaxOil);
        if (CarParkGameRule.single != null)
        {
            CarParkGameRule.single.userCar.canControl = true;
        }
        OnClose();
        AnalyticsEvent.LogItemSuccessEvent("add oil", "ByDollar");

        NotificationCenter.DefaultCenter.PostNotification(this, "CheckRealMoneyBuyState");
    }

    /// <summary>
    /// Passes watchAdAwardPesent to OilAdder, gives control back to the car, and closes the canvas.
    /// </summary>
    void SuccessWatchADs()
    {
        MasterAudio.PlaySound("Buy");
        OilAdder.GetSington().WatchADsdPlayerLife(watchAdAwardPesent);
        if(CarParkGameRule.single!=null)
        {
            CarParkGameRule.single.userCar.canControl = true;
        }
        OnClose();
        AnalyticsEvent.LogItemSuccessEvent("add oil", "ByWatch Ad");
    }
    /// <summary>
    /// Example: with money 8000 and moneyCount 6000, 2000 remains and the refill is applied. With
    /// less than 6000, an info window offers "GoShop".
    /// </summary>
    public void moneyBuyOil()
    {
        if (Main.Sington().GetUserData().money >= moneyCount)
        {
            MasterAudio.PlaySound("Buy");
            Main.Sington().GetUserData().money -= moneyCount;
            OilAdder.GetSington().WatchADsdPlayerLife(moneyAwardPesent);
            if (CarParkGameRule.single != null)
            {
                CarParkGameRule.single.userCar.canControl = true;
            }
            OnClose();
        }
        else
        {
            InfoWindowsCtrl.AddInfo(gameObject, "Not enough cash!\nDo you wanna buy some?", "GoShop");
        }
    }

    /// <summary>
    /// Passes the ad button to SDKManager.WatchRewardAd and logs the click.
    /// </summary>
    void OnClickWatchVideo(RewardWatchAdButton target)
    {
        SDKManager.Instance().WatchRewardAd(target);
        AnalyticsEvent.LogItemClickEvent("add oil", "ByWatch Ad");
    }
    /// <summary>
    /// postOnBuyOil is set and "SetOilDestroy" posted before destruction, so OilAdder and the HUD
    /// learn the canvas has closed.
    /// </summary>
    public void OnClose()
    {
        OilAdder.GetSington().postOnBuyOil = true;
        NotificationCenter.DefaultCenter.PostNotification(this, "SetOilDestroy");
        if (Application.loadedLevelName == "ingame" && CarParkGameRule.single.userCar != null)
        {
            CarParkGameRule.single.userCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
            CarParkGameRule.single.userCar.GetComponent<Rigidbody>().isKinematic = false;
        }
        DestroyObject(gameObject);
    }
    /// <summary>
    /// Sets postOnBuyOil and loads the garage; the canvas is not destroyed and the car is not
    /// unfrozen here.
    /// </summary>
    public void OnGarage()
    {
        OilAdder.GetSington().postOnBuyOil = true;
        Loading.LoadScene("Garage", "Loading");
    }
}
