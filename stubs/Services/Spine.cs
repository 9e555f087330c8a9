// Stand-in for the Spine runtime (Spine, Spine.Unity): a skeleton keeps the skin that SetSkin names. Nothing is animated.
namespace Spine
{
    public class Skeleton
    {
        public string SkinName { get; private set; }

        public void SetSkin(string skinName)
        {
            SkinName = skinName;
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonMecanim : UnityEngine.MonoBehaviour
    {
        public Skeleton skeleton = new Skeleton();
    }
}
