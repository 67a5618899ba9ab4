using UnityEngine;

/// <summary>
/// The player's saved progress, read from and written to PlayerPrefs.
/// </summary>
public class UserData
{
    public int maxPP = 5;
    public float MaxOil = 100;

    public int money
    {
        get { return PlayerPrefs.GetInt("money"); }
        set { PlayerPrefs.SetInt("money", value); }
    }

    /// <summary>
    /// The scene loaded behind the menu.
    /// </summary>
    public string nowScene
    {
        get { return PlayerPrefs.GetString("nowScene", "Garage"); }
    }

    public int nowlevel
    {
        get { return PlayerPrefs.GetInt("nowlevel"); }
        set { PlayerPrefs.SetInt("nowlevel", value); }
    }

    /// <summary>
    /// The lives, saved as "playerLife", the key LifeSlider reads.
    /// </summary>
    public int gamePP
    {
        get { return PlayerPrefs.GetInt("playerLife"); }
        set { PlayerPrefs.SetInt("playerLife", value); }
    }
}
