using UnityEngine;
using DG.Tweening;

/// <summary>
/// Shows and hides the panel it sits on by scale; the statics find a panel by its object's name,
/// and a name that no panel has does nothing.
/// </summary>
public class UITween : MonoBehaviour
{
    public float duration = 0.3f;

    public static void ShowTween(string panelName)
    {
        ScalePanel(panelName, Vector3.one, true);
    }

    public static void HideTween(string panelName)
    {
        ScalePanel(panelName, Vector3.zero, true);
    }

    public static void SetTweenShow(string panelName)
    {
        ScalePanel(panelName, Vector3.one, false);
    }

    public static void SetTweenHide(string panelName)
    {
        ScalePanel(panelName, Vector3.zero, false);
    }

    /// <summary>
    /// Puts the panel at once at the pose it tweens away to: hidden.
    /// </summary>
    public static void SetTweenTarget(string panelName)
    {
        SetTweenHide(panelName);
    }

    public void Show()
    {
        transform.DOScale(Vector3.one, duration);
    }

    public void SetShow()
    {
        transform.localScale = Vector3.one;
    }

    static void ScalePanel(string panelName, Vector3 scale, bool tween)
    {
        GameObject panel = GameObject.Find(panelName);
        UITween uiTween = panel == null ? null : panel.GetComponent<UITween>();
        if (uiTween == null)
        {
            return;
        }
        if (tween)
        {
            uiTween.transform.DOScale(scale, uiTween.duration);
        }
        else
        {
            uiTween.transform.localScale = scale;
        }
    }
}
