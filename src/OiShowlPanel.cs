/*
 * Draws the oil gauge HUD. Every frame it copies OilAdder's percentage and countdown into the
 * text, the fill image and the PropertyDisplayer bars. In the ingame scene, when oil is at or
 * below 5% and the refill canvas is not open, it spawns a warning tip, plays a looping sound and
 * vibrates at a limited rate. Notifications tie it to OilAddCanvas: "OnBuyOil" opens that canvas,
 * "SetOilDestroy" (posted when the canvas closes) re-enables warnings, and
 * "CheckRealMoneyBuyState" switches to the infinite display after a permanent purchase.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using eeGames.Widget;
using UnityEngine.UI;

public class OiShowlPanel : MonoBehaviour
{

    public bool autoHideInNoFreeMode = false;

    public Text pesentText;
    public Image pesentImage;
    public Text remainText;
    public Image realMoneyBuy_OilFlag;
    public GameObject button;

	/// <summary>
	/// True when the mode is not LevelMode. CheckRealMoneyBuyState clears it after a permanent
	/// purchase, so a panel with autoHideInNoFreeMode then stops updating.
	/// </summary>
	bool isFree = false;
	bool isIngame = false;
    AudioSource shot;

    bool isGameing = false;

    bool useOil = false;
    float oilPesentNum;

    public List<PropertyDisplayer> oilStates = new List<PropertyDisplayer>();     //油量条

    public GameObject oilTipObj;

    float lastVibrateTime = -1;
    public float vibrateIntervalTimeLimit = 2;

    bool tip15 = false;
    bool tip10 = false;
    bool tip5 = false;

    /// <summary>
    /// True from OnBuyOil until the "SetOilDestroy" notification; while set, FreshData shows no
    /// low-oil warning.
    /// </summary>
    bool oiladdOpen = false;

    public UITween oilImageUiTween;

	/// <summary>
	/// The bars' full value is set before the early return. A hidden non-free panel never gets its
	/// AudioSource or observers, and Update returns early under the same condition.
	/// </summary>
	void Start()
    {
        PropertyDisplayer.SetFullValue(oilStates, Main.Sington().GetUserData().MaxOil);
		isFree = ModeInfo.GetSington ().gameMode != NowGameMode.LevelMode;

		if(!isFree && autoHideInNoFreeMode){
			transform.localScale = Vector3.zero;
			return;
		}
		shot = GetComponent<AudioSource>();
        CheckRealMoneyBuyState();
        NotificationCenter.DefaultCenter.AddObserver(this, "CheckRealMoneyBuyState");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnBuyOil");

      
        NotificationCenter.DefaultCenter.AddObserver(this, "SetOilDestroy");
		if(Application.loadedLevelName == "ingame")
        {
            useOil = true;
            isIngame = true;
            oilImageUiTween.enabled = false;
        }
    }
    /// <summary>
    /// Called from every Update as well as by notification, so the infinite display is reapplied
    /// each frame.
    /// </summary>
    void CheckRealMoneyBuyState()
    {
        if (OilAddCanvas.isForEverOil())
        {
            isFree = false;
            if (button && button.activeSelf)
            {
                button.SetActive(false);
            }
            if (pesentText)
            {
                pesentText.text = "∞";
            }
            if (realMoneyBuy_OilFlag)
            {
                realMoneyBuy_OilFlag.enabled = false;
            }
            pesentImage.fillAmount = 1;
            PropertyDisplayer.Fill(oilStates, Main.Sington().GetUserData().MaxOil);
        }
    }
    void Update()
    {
		if(!isFree && autoHideInNoFreeMode)return;
        FreshData();
        // This runs after FreshData, so for permanent oil the "∞" text and the full bars replace
        // the percentage written just before.
        CheckRealMoneyBuyState();

        if (useOil)
        {
            FreashReduce();
        }
	}

    void FreashReduce()
    {
    }

    public void FreshData()
    {
        OilAdder.GetSington().SetTime(remainText, OilAdder.GetSington().remainAddoilTime);
        oilPesentNum = OilAdder.GetSington().OilPesent();
        // Example: OilPesent 37.6 shows "38%", a fill of 0.376, and bars filled to 38.
        pesentText.text = string.Format("{0}%", Mathf.RoundToInt(oilPesentNum));
        pesentImage.fillAmount = oilPesentNum / 100;
        PropertyDisplayer.Fill(oilStates, Mathf.RoundToInt(oilPesentNum));

        if (isIngame && !oiladdOpen)
        {
            if (oilPesentNum <= 5)
            {
                // The tip is created once and reused until destroyed. The "_FirstView" variant
                // loads in first-person view. After SetParent, which keeps the world transform by
                // default, the prefab's local scale, anchored position and rotation are copied
                // back.
                if (oilTipObj == null)
                {
                    string _resName = "OilTip";
                    if (CarParkGameRule.single != null && CarParkGameRule.single.IsInFirstView)
                    {
                        _resName += "_FirstView";
                    }

                    GameObject g = (GameObject)Resources.Load(_resName);
                    oilTipObj = Instantiate(g);
                    if (button != null)
                    {
                        oilTipObj.transform.SetParent(button.transform);
                    }
                    else
                    {
                        oilTipObj.transform.SetParent(transform);
                    }
                    oilTipObj.transform.localScale = g.transform.localScale;
                    (oilTipObj.transform as RectTransform).anchoredPosition3D = (g.transform as RectTransform).anchoredPosition3D;
                    oilTipObj.transform.localRotation = g.transform.localRotation;
                }
                oilImageUiTween.Show();

                playShotSound(true);
                // Example: with a limit of 2 s, a vibration at t = 10 blocks the next until after
                // t = 12. The starting value of -1 lets the first one fire once Time.time passes
                // the limit minus 1.
                if (Time.time - lastVibrateTime > vibrateIntervalTimeLimit)
                {
                    Handheld.Vibrate();
                    lastVibrateTime = Time.time;
                }
            }
            else
            {
                // Above 5%, the warning is removed: the sound stops, the tip is destroyed and the
                // image tween is reset.
                playShotSound(false);
                destroyOilShowPanel();
                oilImageUiTween.SetShow();
            }
        }

        


        if (realMoneyBuy_OilFlag)
        {
            realMoneyBuy_OilFlag.enabled = PlayerPrefs.GetInt(OilAdder.GetSington().realMoneyBuy_Oil)==1;
        }
    }


    /// <summary>
    /// Plays only while the mixer volume is not 0. When muted, any playing sound is stopped, so
    /// muting during a warning silences it on the next frame.
    /// </summary>
    public void playShotSound(bool isPlay)
    {
        if (PersistentAudioSettings.MixerVolume != 0)
        {
            if (isPlay)
            {
                if (!shot.isPlaying)
                {
                    shot.Play();
                }
            }
            else
            {
                if (shot.isPlaying)
                {
                    shot.Stop();
                }
            }
        }
        else
        {
            if (shot.isPlaying)
            {
                shot.Stop();
            }
        }
    }

    public void destroyOilShowPanel()
    {
        if (oilTipObj != null)
        {
            Destroy(oilTipObj);
        }
    }

    /// <summary>
    /// Does nothing for permanent oil. In the ingame scene it also clears the warning and sets
    /// oiladdOpen until the canvas posts "SetOilDestroy".
    /// </summary>
    public void OnBuyOil()
    {
        if (OilAddCanvas.isForEverOil()) return;
        Instantiate(Resources.Load("OilAddCanvas"));
        if (isIngame)
        {
            oilImageUiTween.SetShow();
            if (oilTipObj != null)
            {
                Destroy(oilTipObj);
            }

            oiladdOpen = true;
            playShotSound(false);
        }
    }


    public void SetOilDestroy()
    {
        oiladdOpen = false;
    }
}
