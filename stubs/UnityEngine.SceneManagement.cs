// Stand-in for Unity's scene manager (not the project's code): scene builders registered by the host,
// loads queued to the next frame, async loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public string name;
    public int buildIndex;
}

public static class SceneManager
{
    static readonly List<(string name, Action build)> scenes = new();
    static readonly List<(AsyncOperation op, int index)> loading = new();
    static int pending = -1;
    static Scene active = new Scene { buildIndex = -1 };

    // Stand-in only: registers a scene builder in build order (index 0, 1, 2...).
    public static void AddScene(string name, Action build) => scenes.Add((name, build));
    public static Scene GetActiveScene() => active;
    public static void LoadScene(int index) => pending = index;
    public static void LoadScene(string name) => pending = IndexOf(name);
    public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(IndexOf(name));

    public static AsyncOperation LoadSceneAsync(int index)
    {
        var op = new AsyncOperation();
        loading.Add((op, index));
        return op;
    }

    static int IndexOf(string name)
    {
        int i = scenes.FindIndex(s => s.name == name);
        return i >= 0 ? i : throw new ArgumentException("Scene '" + name + "' is not registered");
    }

    // At a frame's start: destroys the roots not kept by DontDestroyOnLoad, builds the scene, wakes it.
    internal static void LoadPending()
    {
        if (pending < 0)
            return;
        var (name, build) = scenes[pending];
        active = new Scene { name = name, buildIndex = pending };
        pending = -1;
        GameObject.all.Where(g => g.transform.parent is null && !g.persistent).ToList().ForEach(Object.Destroy);
        Engine.building = true;
        try
        {
            build();
        }
        finally
        {
            Engine.building = false;
        }
        GameObject.all.Where(g => g.transform.parent is null).ToList().ForEach(Engine.Refresh);
    }

    // Progress rises 0.1 a frame up to 0.9; then the scene switches once activation is allowed.
    internal static void Advance()
    {
        foreach (var (op, index) in loading.ToList())
        {
            op.progress = Math.Min(++op.frames, 9) / 10f;
            if (op.frames >= 9 && op.allowSceneActivation)
            {
                op.progress = 1;
                pending = index;
                loading.Remove((op, index));
            }
        }
    }

    internal static void Clear()
    {
        scenes.Clear();
        loading.Clear();
        pending = -1;
        active = new Scene { buildIndex = -1 };
    }
}
