/*
 * Loads a scene by name when a button's persistent listener calls ChangeSceneByName.
 */
using UnityEngine.SceneManagement;

public class ChangeScene : RalneDex.Common.Singleton<ChangeScene>
{
    public void ChangeSceneByName(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }
}
