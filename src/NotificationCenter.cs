/*
 * Keeps one shared list of observer components per notification name; posting sends a message of
 * that same name to each observer's whole GameObject, so every component there with such a method
 * runs, and an observer added twice gets it twice.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a notification by name to each observer of that name that is not destroyed.
/// </summary>
public class NotificationCenter
{
    public static readonly NotificationCenter DefaultCenter = new NotificationCenter();

    Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public void AddObserver(Component observer, string notificationName)
    {
        if (!observers.ContainsKey(notificationName))
        {
            observers[notificationName] = new List<Component>();
        }
        observers[notificationName].Add(observer);
    }

    public void PostNotification(Component sender, string notificationName)
    {
        if (!observers.ContainsKey(notificationName))
        {
            return;
        }
        foreach (Component observer in observers[notificationName].ToArray())
        {
            // Destroyed observers equal null and are skipped; they stay in the list.
            if (observer != null)
            {
                observer.gameObject.SendMessage(notificationName);
            }
        }
    }
}
