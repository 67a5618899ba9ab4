using UnityEngine;

/// <summary>
/// A script that sells an item through SDKManager.BillItem, which calls BuySucceeded when paid.
/// </summary>
public abstract class SDKComponent : MonoBehaviour
{
    public abstract void BuySucceeded();
}
