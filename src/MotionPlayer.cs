using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Starts a clip on a layer with the settings the layer has.
    /// </summary>
    internal static class MotionPlayer
    {
        /// <summary>
        /// A null clip reports failure; a play still running on the layer is replaced and
        /// reports failure.
        /// </summary>
        internal static void Play(MotionDatas datas, int layer, AnimationClip clip, FinishedDelegate finish)
        {
            MotionLayer l = MotionCore.GetLayer(datas, layer);
            if (clip == null)
            {
                if (finish != null) finish(new FinishData(false, "clip is null"));
                return;
            }
            MotionCore.Report(l, false, "被后续动画覆盖");
            l.Clip = clip;
            l.Time = l.Param.Reverse ? MotionCore.EndOf(l) : MotionCore.StartOf(l);
            l.FadeTime = 0f;
            l.Playing = true;
            l.Paused = false;
            l.Finish = finish;
        }

        /// <summary>
        /// Plays another clip with the layer's settings as they are.
        /// </summary>
        internal static void ChangeAnimation(MotionDatas datas, int layer, AnimationClip clip, FinishedDelegate finish)
        {
            Play(datas, layer, clip, finish);
        }
    }
}
