// Stand-in for the Unity engine's art and canvas types (Sprite, RectOffset, Canvas): they hold
// their values and draw nothing.
using System;

namespace UnityEngine
{
    public class Sprite : Object { }

    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
    }

    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }
}
