// Stand-in for the eeGames widget manager: a pushed widget is logged as shown.
using UnityEngine;

namespace eeGames.Widget
{
    public enum WidgetName
    {
        ShopPanle
    }

    public class WidgetManager
    {
        public static readonly WidgetManager Instance = new WidgetManager();

        public void Push(WidgetName widgetName)
        {
            Debug.Log("WidgetManager: show " + widgetName);
        }
    }
}
