// Stand-ins for Chronos' global clock and the VHS camera filter (not the project's code): plain behaviours.
namespace Chronos
{
    public class GlobalClock : UnityEngine.MonoBehaviour
    {
        public float localTimeScale = 1;
    }
}

public class CameraFilterPack_TV_VHS : UnityEngine.MonoBehaviour
{
}
