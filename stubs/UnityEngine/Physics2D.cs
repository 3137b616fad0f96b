// Stand-in for the Unity engine's 2D physics as far as the game uses it: colliders whose boxes overlap get
// OnTriggerEnter2D/OnTriggerExit2D from the stand-in player loop.
using System;

namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset;

        /// <summary>The box in world space; a collider without a size of its own covers its RectTransform.</summary>
        public virtual Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                Vector2 size = transform is RectTransform rt ? rt.sizeDelta : Vector2.one;
                return new Bounds(transform.position + Vector3.Scale(scale, offset), new Vector3(size.x * scale.x, size.y * scale.y, 0f));
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.position + Vector3.Scale(scale, offset), new Vector3(size.x * scale.x, size.y * scale.y, 0f));
            }
        }
    }

    public struct ContactFilter2D { }
}
