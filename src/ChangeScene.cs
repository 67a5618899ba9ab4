using UnityEngine;
using DG.Tweening;

/// <summary>
/// Scene change behind a transition of a given length.
/// </summary>
public static class ChangeScene
{
    public static void StartChange(string sceneName, float seconds)
    {
        DOVirtual.DelayedCall(seconds, () => {
            Application.LoadLevel(sceneName);
        });
    }
}
