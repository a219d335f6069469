// Stand-in for the Google Play Games sign-in (not the project's code): Activate marks the platform
// active, so that Social.localUser.Authenticate answers true.
namespace GooglePlayGames;

public class PlayGamesPlatform
{
    public static bool activated;
    public static void Activate() => activated = true;
}
