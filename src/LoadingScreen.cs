/*
 * Loads the named scene at once through SceneManager, with no progress shown.
 */
using UnityEngine.SceneManagement;

namespace WelbeVel
{
    public class LoadingScreen : Singleton<LoadingScreen>
    {
        public void Load(string sceneName)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}
