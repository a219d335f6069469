// Stand-in for the ad network's SDK (not the project's code): per format fetch, show, hide, and a
// listener told when an ad loaded, completed or failed.
using System;
using System.Collections.Generic;

public enum AdFormat { Banner, Interstitial, Rewarded }

public enum AdEvent { Loaded, Completed, Failed }

public static class AdNetwork
{
    static readonly HashSet<AdFormat> available = new(), showing = new();
    public static bool started;
    public static event Action<AdFormat, AdEvent> Listener;

    public static void Start(string publisherId) => started = true;
    public static bool IsAvailable(AdFormat format) => available.Contains(format);
    public static bool IsShowing(AdFormat format) => showing.Contains(format);
    public static void Hide(AdFormat format) => showing.Remove(format);

    // Available after a fetch once started, until shown.
    public static void Fetch(AdFormat format)
    {
        if (started)
            available.Add(format);
        Tell(format, started ? AdEvent.Loaded : AdEvent.Failed);
    }

    // A banner stays shown until hidden; the others complete at once.
    public static void Show(AdFormat format)
    {
        if (!available.Remove(format))
            Tell(format, AdEvent.Failed);
        else if (format == AdFormat.Banner)
            showing.Add(format);
        else
            Tell(format, AdEvent.Completed);
    }

    static void Tell(AdFormat format, AdEvent adEvent) => Listener?.Invoke(format, adEvent);

    // Host.Reset: the shown and fetched ads and the listeners go; started stays, as the SDK in the process.
    internal static void Clear()
    {
        available.Clear();
        showing.Clear();
        Listener = null;
    }
}
