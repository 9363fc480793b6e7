using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// One layer's state on a MotionDatas: its settings, its clip and where that clip stands.
    /// </summary>
    internal class MotionLayer
    {
        public MotionParam Param = new MotionParam();
        public AnimationClip Clip;
        public float Time;
        /// <summary>
        /// Seconds played since Play, for the fade in over Param.ExcessiveTime.
        /// </summary>
        public float FadeTime;
        public bool Playing;
        public bool Paused;
        /// <summary>
        /// Told once, when the play reaches its end or is replaced or stopped.
        /// </summary>
        public FinishedDelegate Finish;
    }
}
