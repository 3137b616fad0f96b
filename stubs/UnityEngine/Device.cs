// Stand-in for the Unity engine's SystemInfo: a stable device id.
namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>A stable id for this device; the host or a test may set another one.</summary>
        public static string deviceUniqueIdentifier { get; set; } = "standin-device-0001";
    }
}
