// Stand-in for the Unity engine (not the project's code): math, time, random, log, saved prefs, audio,
// animator, renderer visibility, camera, sign-in service, device vibration and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine;

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 zero => new Vector3(0, 0, 0);
    public static Vector3 one => new Vector3(1, 1, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
    public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
    internal float this[int i] => i == 0 ? x : i == 1 ? y : z;


    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public static Vector3 operator *(float d, Vector3 a) => a * d;
    public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

    // Degrees between two directions.
    public static float Angle(Vector3 a, Vector3 b)
    {
        float m = a.magnitude * b.magnitude;
        return m < 1e-12f ? 0 : MathF.Acos(Math.Clamp((a.x * b.x + a.y * b.y + a.z * b.z) / m, -1f, 1f)) * Mathf.Rad2Deg;
    }
}

// Holds Euler angles (degrees, each in 0..360).
public struct Quaternion
{
    Vector3 euler;
    public Vector3 eulerAngles => euler;

    public static Quaternion Euler(float x, float y, float z) => new Quaternion { euler = new Vector3(Wrap(x), Wrap(y), Wrap(z)) };
    public static Quaternion Euler(Vector3 e) => Euler(e.x, e.y, e.z);
    static float Wrap(float a) => (a % 360 + 360) % 360;
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) => (this.r, this.g, this.b, this.a) = (r, g, b, a);
    public static Color white => new Color(1, 1, 1, 1);
}

public static class Mathf
{
    public const float Deg2Rad = MathF.PI / 180f, Rad2Deg = 180f / MathF.PI;
    public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
    public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
    public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    public static int Max(int a, int b) => Math.Max(a, b);
    public static int RoundToInt(float f) => (int)Math.Round(f, MidpointRounding.ToEven);
    public static int FloorToInt(float f) => (int)MathF.Floor(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    /// <summary>
    /// This gives values from 0 up to but not including 1, while Random.value in Unity can also
    /// return 1.
    /// </summary>
    public static float value => (float)random.NextDouble();
    public static int Range(int min, int max) => random.Next(min, max);
}

public static class Time
{
    public static float deltaTime { get; internal set; } = Host.step;
    public static float unscaledDeltaTime { get; internal set; } = Host.step;
    public static float time { get; internal set; }
}

public static class Debug
{
    public static void Log(object message) => Console.WriteLine(message);
    public static void LogError(object message) => Console.WriteLine("Error: " + message);
}

// Kept in the file PlayerPrefs.txt (JSON) in the working folder: written on every Set, read lazily.
public static class PlayerPrefs
{
    const string file = "PlayerPrefs.txt";
    internal static Dictionary<string, string> data;

    static Dictionary<string, string> Data => data ??= File.Exists(file)
        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(file)) : new Dictionary<string, string>();

    /// <summary>
    /// Every value is kept as a string, so a number stored with SetString reads back through
    /// GetInt; Unity keeps the types apart and gives the default there.
    /// </summary>
    public static int GetInt(string key, int defaultValue = 0) => int.TryParse(GetString(key), out int v) ? v : defaultValue;
    public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var s) ? s : defaultValue;
    public static void SetInt(string key, int value) => SetString(key, value.ToString());

    /// <summary>
    /// The whole file is rewritten on every Set here; Unity writes prefs to disk on Save or when
    /// the application quits.
    /// </summary>
    public static void SetString(string key, string value)
    {
        Data[key] = value;
        File.WriteAllText(file, JsonSerializer.Serialize(data, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }));
    }

    public static void DeleteAll()
    {
        data = new();
        File.Delete(file);
    }
}

// A blank placeholder asset.
public class AudioClip : Object { public AudioClip(string name = "") => this.name = name; }
public class Sprite : Object { public Sprite(string name = "") => this.name = name; }

// Keeps what plays: isPlaying and every clip played with PlayOneShot.
public class AudioSource : Behaviour
{
    bool paused;
    public AudioClip clip;
    public float pitch = 1f;
    public List<AudioClip> oneShots = new();
    public bool isPlaying { get; private set; }

    public void Play() => (isPlaying, paused) = (true, false);
    public void Stop() => isPlaying = paused = false;
    public void Pause() => (paused, isPlaying) = (isPlaying, false);
    public void UnPause() => (isPlaying, paused) = (isPlaying || paused, false);
    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) => oneShots.Add(clip);
}

public class Animator : Behaviour
{
    [NonSerialized] readonly Dictionary<string, int> ints = new();
    [NonSerialized] readonly Dictionary<string, bool> bools = new();
    public void SetInteger(string name, int value) => ints[name] = value;
    public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
    public void SetBool(string name, bool value) => bools[name] = value;
    public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
}

public class MeshRenderer : Component { public bool enabled = true; }

public class Camera : Behaviour
{
    internal static readonly HashSet<MeshRenderer> seen = new();

    // The first enabled camera on an active object tagged "MainCamera".
    public static Camera main => Engine.Active<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled);

    // Each frame: a renderer is visible within 60 degrees of the main camera's forward and 300 units.
    internal static void CheckVisibility()
    {
        var cam = main;
        foreach (var r in GameObject.all.SelectMany(g => g.components).OfType<MeshRenderer>().ToList())
        {
            var d = r.transform.position - (cam != null ? cam.transform.position : Vector3.zero);
            bool visible = cam != null && r.enabled && r.gameObject.activeInHierarchy
                && d.magnitude <= 300f && Vector3.Angle(cam.transform.forward, d) <= 60f;
            if ((visible ? seen.Add(r) : seen.Remove(r)) && r.gameObject.activeInHierarchy)
                Engine.Send(r.gameObject, visible ? "OnBecameVisible" : "OnBecameInvisible");
        }
    }
}

// The sign-in and leaderboard service, plain: scores keeps the lowest (best time) per board.
public static class Social
{
    public class LocalUser
    {
        public bool authenticated;
        public void Authenticate(Action<bool> callback) => callback(authenticated = GooglePlayGames.PlayGamesPlatform.activated);
    }

    public static LocalUser localUser { get; } = new LocalUser();
    public static Dictionary<string, long> scores = new();

    public static void ReportScore(long score, string board, Action<bool> callback)
    {
        board = board ?? "";
        if (!scores.TryGetValue(board, out long kept) || score < kept)
            scores[board] = score;
        Debug.Log("Score " + score + " reported to leaderboard " + board);
        callback?.Invoke(true);
    }

    internal static void Clear()
    {
        scores.Clear();
        localUser.authenticated = false;
    }
}

// The device: counts vibrations.
public static class Handheld
{
    public static int vibrations;
    public static void Vibrate() => vibrations++;
}

public abstract class PropertyAttribute : Attribute { }
public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
public class HideInInspector : Attribute { }
public class SerializeField : Attribute { }
/// <summary>
/// The required type is ignored here; in Unity, adding the component also adds a component of that
/// type.
/// </summary>
public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
