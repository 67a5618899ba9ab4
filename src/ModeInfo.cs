using UnityEngine;

/// <summary>
/// The chosen game mode, and the saved unlock state of the free and level modes.
/// </summary>
public class ModeInfo
{
    static ModeInfo single;

    public NowGameMode gameMode = NowGameMode.SandMode;

    public static ModeInfo GetSington()
    {
        if (single == null)
        {
            single = new ModeInfo();
        }
        return single;
    }

    /// <summary>
    /// Saved as "hasunlocked", the key Cover.BuySucceeded writes.
    /// </summary>
    public bool IsFreeModeUnlock
    {
        get { return PlayerPrefs.GetInt("hasunlocked") == 1; }
        set { PlayerPrefs.SetInt("hasunlocked", value ? 1 : 0); }
    }

    public bool IsLevelModeUnlock
    {
        get { return PlayerPrefs.GetInt("haslevelunlocked") == 1; }
        set { PlayerPrefs.SetInt("haslevelunlocked", value ? 1 : 0); }
    }
}
