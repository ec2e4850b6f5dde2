// Plain stand-in for the Spine runtime (not its code): the title screen holds a skeleton animation
// that nothing here drives.
using UnityEngine;

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour { }
}
