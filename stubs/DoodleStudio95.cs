// Stand-in for the Doodle Studio 95 animation package, not the real one: it keeps the speed and
// file it is given and draws nothing.
using UnityEngine;

namespace DoodleStudio95
{
    public class DoodleAnimator : MonoBehaviour
    {
        public float speed = 1;
        public DoodleAnimationFile File;
    }

    public class DoodleAnimationFile : ScriptableObject { }
}
