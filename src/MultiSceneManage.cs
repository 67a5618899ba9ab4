using UnityEngine;

/// <summary>
/// Loads a scene additively, behind the one that is open.
/// </summary>
public class MultiSceneManage
{
    static MultiSceneManage single;

    public static MultiSceneManage GetSingle()
    {
        if (single == null)
        {
            single = new MultiSceneManage();
        }
        return single;
    }

    public void LoadScene(string sceneName)
    {
        Application.LoadLevelAdditive(sceneName);
    }
}
