// Stand-in for CShake's Thinksquirrel.CShake.CameraShake. A camera shake is a visual effect only and no
// camera draws here, so Shake leaves the game's state as it is.
using UnityEngine;

namespace Thinksquirrel.CShake
{
    public class CameraShake : MonoBehaviour
    {
        public void Shake() { }
    }
}
