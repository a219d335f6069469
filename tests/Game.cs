using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in's scenes and PlayerPrefs are global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the start does and plays it with the start's commands.
static class Game
{
    public static string Boot(bool keepProgress = false)
    {
        Host.Reset();
        if (!keepProgress)
            PlayerPrefs.DeleteAll();
        Scenes.Register();
        SceneManager.LoadScene(0);
        return Do("wait 2");
    }

    public static string Do(params string[] commands)
    {
        string status = null;
        foreach (var command in commands)
            status = Program.Run(command);
        return status;
    }

    // Starts a mission and lets the countdown run out.
    public static string Play(string levelAndMission = "0 0")
    {
        Do("play " + levelAndMission);
        return Do("wait 3.1");
    }

    public static CarPlayer Car => GameManager.instance.currentCar;

    public static string Put(float x, float z, string then = "wait 0.1")
    {
        Car.transform.position = new Vector3(x, 0.5f, z);
        return Do(then);
    }

    public static T Find<T>() where T : Object => (T)Object.FindObjectOfType(typeof(T));
}
