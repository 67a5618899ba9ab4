using UnityEngine;

/// <summary>
/// The player's car, on an object with a Rigidbody.
/// </summary>
public class UserCar : MonoBehaviour
{
    public bool canControl = true;
}
