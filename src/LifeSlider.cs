/*
 * Shows the player's lives as a row of cell images, plus a refill countdown. Every frame FreshTime
 * compares how many cells are enabled with the "playerLife" pref and enables or disables at most
 * one cell. The display therefore steps toward the stored value one cell per frame, with a scale
 * tween and a "CheckBuyState" notification at each step. The countdown comes from PPAdder while
 * gamePP is below maxPP, and shows "00:00" otherwise.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class LifeSlider : MonoBehaviour
{

    public UnityEngine.UI.Image[] cells;

    public Text timeText;

    int oldLifeNumber = 0;

    Image nowCell;

    bool changePesent = true;

    public void Start()
    {
        // Registers for the "OnBuy" notification, which opens the purchase canvas. When
        // "RealMoneyBuyPP" is 1, every Start also adds 10 lives through PPAdder.
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBuy");
        if (PlayerPrefs.GetInt("RealMoneyBuyPP") == 1)
        {
            PPAdder.GetSington().AddPlayerLife(10);
        }
    }
    void Update()
    {
        FreshTime();
    }

  public  void FreshTime()
    {
        SetPesent(PlayerPrefs.GetInt("playerLife"));
        if (Main.Sington().GetUserData().gamePP < Main.Sington().GetUserData().maxPP)
        {
            SetTime(timeText, PPAdder.GetSington().nowLifeWaitTime);
        }
        else
        {
            timeText.text = "00:00";
        }
    }
    public void OnBuy()
    {
        Instantiate(Resources.Load("PPAddCanvas"));
    }

    /// <summary>
    /// Counts enabled cells, not their positions. Example: 2 enabled with pecent 5 calls AddLife(1)
    /// once per frame, so it takes three frames to reach 5.
    /// </summary>
    public void SetPesent(int pecent)
    {
        oldLifeNumber = 0;
        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i].enabled == true)
            {
                oldLifeNumber++;
            }
        }
        if (oldLifeNumber < pecent)
        {
            AddLife(1);
        }
        else if (oldLifeNumber > pecent)
        {
            AddLife(-1);
        }
    }

    /// <summary>
    /// +1 enables the leftmost disabled cell. -1 disables the last cell if it is enabled, or else
    /// the cell just before the first disabled one. Example: 5 cells with cells 0-2 enabled
    /// disables cell 2. Any other value changes nothing.
    /// </summary>
    public void AddLife(int Add)
    {
        for (int i = 0; i < cells.Length; i++)
        {
            if (Add == 1 && cells[i].enabled == false)
            {
                cells[i].enabled = true;
                cells[i].transform.DOScale(Vector3.one, 1f);
                NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
                break;
            }
            else if (Add == -1)
            {
                if (cells[cells.Length - 1].enabled == true)
                {
                    cells[cells.Length - 1].transform.DOScale(Vector3.zero, 1f);
                    cells[cells.Length - 1].enabled = false;
                    NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
                    break;
                }
                else if (cells[i].enabled == false && i - 1 >= 0)
                {
                    cells[i - 1].transform.DOScale(Vector3.zero, 1f);

                    cells[i - 1].enabled = false;
                    NotificationCenter.DefaultCenter.PostNotification(this, "CheckBuyState");
                    break;
                }
            }
        }
    }
    #region time

    /// <summary>
    /// 设置时间文本信息
    /// </summary>
    /// <param name="text">显示信息的文本组件</param>
    /// <param name="time">显示的时间</param>
    public static void SetTime(Text text, float time)
    {
        // Example: 125.7 s gives min 2 and sec 5, shown as "02:05". From 3600 s it shows hh:mm:ss
        // from TimeSpan.Hours, which excludes whole days, so 90000 s shows "01:00:00".
        if (time < 3600)
        {
            //转换成2位整数的格式 如 01
            int min = (int)(time / 60);
            int sec = (int)(time - min * 60);
            text.text = min.ToString("00") + ":" + sec.ToString("00");
        }
        else
        {
            TimeSpan d = TimeSpan.FromSeconds(time);
            text.text = String.Format("{0:D2}:{1:D2}:{2:D2}", d.Hours, d.Minutes, d.Seconds);
        }
    }

    #endregion
}
