/*
 * Refills saved lives over time from one kept PPAdder object: while gamePP is below maxPP, each
 * Update counts nowLifeWaitTime down by deltaTime and, on reaching zero, adds one life and
 * restarts the 600 s wait; at full lives the countdown pauses where it stands.
 */
using UnityEngine;

/// <summary>
/// Lives refill: while lives are below maxPP, one life comes back every addLifeInterval seconds.
/// </summary>
public class PPAdder : MonoBehaviour
{
    static PPAdder single;

    public float addLifeInterval = 600;
    public float nowLifeWaitTime;

    public static PPAdder GetSington()
    {
        if (single == null)
        {
            single = new GameObject("PPAdder").AddComponent<PPAdder>();
            DontDestroyOnLoad(single.gameObject);
        }
        return single;
    }

    void Awake()
    {
        nowLifeWaitTime = addLifeInterval;
    }

    public void AddPlayerLife(int count)
    {
        Main.Sington().GetUserData().gamePP += count;
    }

    void Update()
    {
        if (Main.Sington().GetUserData().gamePP >= Main.Sington().GetUserData().maxPP)
        {
            return;
        }
        nowLifeWaitTime -= Time.deltaTime;
        if (nowLifeWaitTime <= 0)
        {
            AddPlayerLife(1);
            nowLifeWaitTime = addLifeInterval;
        }
    }
}
