// Stand-in for the analytics service: each event is logged.
using UnityEngine;

public static class AnalyticsEvent
{
    public static void LogItemShowMenuEvent(string item)
    {
        Debug.Log("Analytics: show menu " + item);
    }

    public static void LogItemClickEvent(string item, string way)
    {
        Debug.Log("Analytics: click " + item + " " + way);
    }

    public static void LogItemSuccessEvent(string item, string way)
    {
        Debug.Log("Analytics: success " + item + " " + way);
    }
}
