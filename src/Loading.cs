using UnityEngine;

/// <summary>
/// Loads a scene through a loading scene: the loading scene first, the wanted one on the next frame.
/// </summary>
public static class Loading
{
    public static void LoadScene(string sceneName, string loadingSceneName)
    {
        Application.LoadLevel(loadingSceneName);
        ChangeScene.StartChange(sceneName, 0);
    }
}
