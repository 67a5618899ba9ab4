using UnityEngine;

/// <summary>
/// Stars needed to unlock free mode, and the stars collected so far.
/// </summary>
public static class GameConfiguration
{
    public static int NeedUnlockStar = 30;

    public static int GetNowUnLockStar()
    {
        return PlayerPrefs.GetInt("star");
    }
}
