using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Info window with OK and close buttons; OK sends its callback by name to the window's target.
/// </summary>
public class InfoWindowsCtrl : MonoBehaviour
{
    public Text infoText;
    public GameObject target;
    public string callback;

    public static void AddInfo(GameObject target, string info, string callback)
    {
        GameObject window = new GameObject("InfoWindows");
        InfoWindowsCtrl ctrl = window.AddComponent<InfoWindowsCtrl>();
        ctrl.infoText = window.AddComponent<Text>();
        ctrl.infoText.text = info;
        ctrl.target = target;
        ctrl.callback = callback;
    }

    public void OnOK()
    {
        target.SendMessage(callback);
        OnClose();
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }
}
