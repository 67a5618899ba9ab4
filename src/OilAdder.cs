using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fuel store: fuel is saved in PlayerPrefs, full when unset, and while not full addOilStep comes
/// back every addOilInterval seconds.
/// </summary>
public class OilAdder : MonoBehaviour
{
    static OilAdder single;

    public string realMoneyBuy_Oil = "realMoneyBuy_Oil";
    public string futureTime_24Hour_Oil = "futureTime_24Hour_Oil";
    public bool postOnBuyOil = false;
    public float addOilInterval = 120;
    public float addOilStep = 5;
    public float remainAddoilTime;

    public static OilAdder GetSington()
    {
        if (single == null)
        {
            single = new GameObject("OilAdder").AddComponent<OilAdder>();
            DontDestroyOnLoad(single.gameObject);
        }
        return single;
    }

    void Awake()
    {
        remainAddoilTime = addOilInterval;
    }

    float Oil
    {
        get { return PlayerPrefs.GetFloat("oil", Main.Sington().GetUserData().MaxOil); }
        set { PlayerPrefs.SetFloat("oil", value); }
    }

    public float OilPesent()
    {
        return Oil / Main.Sington().GetUserData().MaxOil * 100;
    }

    public bool OilIsFull()
    {
        return Oil >= Main.Sington().GetUserData().MaxOil;
    }

    /// <summary>
    /// Adds fuel, never past MaxOil.
    /// </summary>
    public void WatchADsdPlayerLife(float amount)
    {
        Oil = Math.Min(Oil + amount, Main.Sington().GetUserData().MaxOil);
    }

    /// <summary>
    /// Seconds left of the 24-hour period, counted as OilAddCanvas.BuySucceeded stores its end;
    /// once it has run out the flag goes back to 0.
    /// </summary>
    public float RemainTime_24Hour
    {
        get
        {
            if (PlayerPrefs.GetInt(realMoneyBuy_Oil) != 1)
            {
                return 0;
            }
            double end;
            double.TryParse(PlayerPrefs.GetString(futureTime_24Hour_Oil), out end);
            double remain = end - (DateTime.Now.DayOfYear * 86400 + DateTime.Now.TimeOfDay.TotalSeconds);
            if (remain <= 0)
            {
                PlayerPrefs.SetInt(realMoneyBuy_Oil, 0);
                return 0;
            }
            return (float)remain;
        }
    }

    public void SetTime(Text text, float time)
    {
        LifeSlider.SetTime(text, time);
    }

    void Update()
    {
        if (OilIsFull())
        {
            return;
        }
        remainAddoilTime -= Time.deltaTime;
        if (remainAddoilTime <= 0)
        {
            WatchADsdPlayerLife(addOilStep);
            remainAddoilTime = addOilInterval;
        }
    }
}
