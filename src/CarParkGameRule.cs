using UnityEngine;

/// <summary>
/// The rule of a parking level: the player's car and the camera view.
/// </summary>
public class CarParkGameRule : MonoBehaviour
{
    public static CarParkGameRule single;

    public UserCar userCar;
    public bool IsInFirstView = false;

    void Awake()
    {
        single = this;
    }
}
