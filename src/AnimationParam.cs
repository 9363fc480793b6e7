/*
 * Caller-facing playback settings that GetMotionParam copies into a new MotionParam, turning the
 * Mask list into a Skeleton. Defaults are speed 1, looping on, stop on finish on, no reversal,
 * transition time 0, and StartTime and EndTime of -1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DrateRio
{
    public class AnimationParam
    {
        public float Speed { get; set; } = 1f;
        public bool Reverse{ get; set; }
        public float StartTime { get; set; } = -1f;
        public float EndTime { get; set; } = -1f;
        public float ExcessiveTime{ get; set; }
        public bool Loop { get; set; } = true;
        /// <summary>
        /// May stay null; it goes to the Skeleton constructor as is.
        /// </summary>
        public List<SkeletonPart> Mask { get; set; }
        public ProgressDelegate PlayOnceCallback{ get; set; }
        public bool IsStopWhenFinish = true;

        internal MotionParam GetMotionParam()
        {
            MotionParam mParams = new MotionParam()
            {
                EndTime = EndTime,
                StartTime = StartTime,
                Speed = Speed,
                ExcessiveTime = ExcessiveTime,
                Loop = Loop,
                Reverse = Reverse,
                PlayOnceCallback = PlayOnceCallback,
                IsStopWhenFinish = IsStopWhenFinish,
                Skeleton = new Skeleton(Mask)
            };
            return mParams;
        }
    }

}
