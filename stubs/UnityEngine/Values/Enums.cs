// Stand-in for Unity's value types: small engine enums and Touch.
namespace UnityEngine
{
    /// <summary>
    /// Only None and Escape are defined here, though their values match Unity's KeyCode.
    /// </summary>
    public enum KeyCode { None = 0, Escape = 27 }

    public enum Space { World = 0, Self = 1 }

    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }
}
