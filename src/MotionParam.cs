using System.Collections.Generic;

namespace DrateRio
{
    /// <summary>
    /// One layer's playback settings. -1 for StartTime or EndTime leaves the clip's own start or
    /// end.
    /// </summary>
    internal class MotionParam
    {
        public int Layer;
        public float StartTime = -1f;
        public float EndTime = -1f;
        public float Speed = 1f;
        public float ExcessiveTime;
        public bool Loop = true;
        public bool Reverse;
        public ProgressDelegate PlayOnceCallback;
        public bool IsStopWhenFinish = true;
        public Skeleton Skeleton;
    }

    /// <summary>
    /// The setting MotionCore.SetParam changes.
    /// </summary>
    internal enum ParamType
    {
        Speed,
        Loop,
        Reverse,
        Skeleton,
        PlayOnceCallback,
        Begin,
        End
    }

    /// <summary>
    /// A layer's mask: only its parts are driven; null or empty drives all.
    /// </summary>
    internal class Skeleton
    {
        public readonly List<SkeletonPart> Parts;

        public Skeleton(List<SkeletonPart> parts)
        {
            Parts = parts;
        }
    }
}
