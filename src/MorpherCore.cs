using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// The face on a MotionDatas: voice with lip-sync, blend-shape tweens, and face clips on the
    /// morpher layer.
    /// </summary>
    internal static class MorpherCore
    {
        /// <summary>
        /// Seconds of audio whose loudness sets the mouth each frame.
        /// </summary>
        const float LoudnessWindow = 0.05f;
        /// <summary>
        /// The loudness (RMS) at which the mouth is fully open.
        /// </summary>
        const float FullMouthLoudness = 0.25f;

        /// <summary>
        /// Safe to repeat: keeps the head's mesh, gives the character an AudioSource and one
        /// morpher layer.
        /// </summary>
        internal static bool Init(MotionDatas datas, GameObject head)
        {
            SkinnedMeshRenderer smr = head.GetComponent<SkinnedMeshRenderer>();
            if (smr == null) return false;
            datas.Head = smr;
            if (datas.Audio == null) datas.Audio = datas.gameObject.AddComponent<AudioSource>();
            if (datas.MorpherLayerIndex < 0) datas.MorpherLayerIndex = datas.AddNewLayer();
            return true;
        }

        internal static bool Play(MotionDatas datas, AudioClip clip)
        {
            if (clip == null) return false;
            datas.Audio.clip = clip;
            datas.Audio.Play();
            return true;
        }

        internal static bool Play(MotionDatas datas, MotionParam param, AnimationClip clip)
        {
            if (clip == null) return false;
            param.Layer = datas.MorpherLayerIndex;
            MotionCore.InitParam(datas, param);
            MotionPlayer.Play(datas, datas.MorpherLayerIndex, clip, null);
            return true;
        }

        /// <summary>
        /// Moves the key's blend shape from its weight to value over time seconds; false when the
        /// mesh lacks the key.
        /// </summary>
        internal static bool Play(MotionDatas datas, BlendShapeKey key, float value, float time)
        {
            int index = datas.Head.sharedMesh.GetBlendShapeIndex(key.ToString());
            if (index < 0) return false;
            datas.Tweens.RemoveAll(t => t.Index == index);
            datas.Tweens.Add(new BlendShapeTween { Index = index, From = datas.Head.GetBlendShapeWeight(index), To = value, Duration = time });
            return true;
        }

        internal static bool Stop(MotionDatas datas)
        {
            return MotionCore.Stop(datas, datas.MorpherLayerIndex);
        }

        internal static bool Pause(MotionDatas datas)
        {
            return MotionCore.Pause(datas, datas.MorpherLayerIndex);
        }

        internal static bool Resume(MotionDatas datas)
        {
            return MotionCore.Resume(datas, datas.MorpherLayerIndex);
        }

        internal static bool PauseAudio(MotionDatas datas)
        {
            datas.Audio.Pause();
            return datas.Audio.clip != null;
        }

        internal static bool ResumeAudio(MotionDatas datas)
        {
            datas.Audio.UnPause();
            return datas.Audio.clip != null;
        }

        internal static bool SetAudioMute(MotionDatas datas, bool state)
        {
            datas.Audio.mute = state;
            return true;
        }

        internal static bool SetAudioTime(MotionDatas datas, float time)
        {
            datas.Audio.time = time;
            return datas.Audio.clip != null;
        }

        internal static float GetAudioTime(MotionDatas datas)
        {
            return datas.Audio.time;
        }

        internal static AudioClip GetAudio(MotionDatas datas)
        {
            return datas.Audio.clip;
        }

        /// <summary>
        /// After the face clip is sampled: the tweens move on, and while the audio plays the mouth
        /// opens by its loudness; it closes when the audio stops.
        /// </summary>
        internal static void LateUpdate(MotionDatas datas)
        {
            if (datas.Head == null) return;
            foreach (BlendShapeTween t in datas.Tweens)
            {
                t.Elapsed += Time.deltaTime;
                datas.Head.SetBlendShapeWeight(t.Index, t.Duration > 0f ? Mathf.Lerp(t.From, t.To, t.Elapsed / t.Duration) : t.To);
            }
            datas.Tweens.RemoveAll(t => t.Elapsed >= t.Duration);
            int mouth = datas.Head.sharedMesh.GetBlendShapeIndex(BlendShapeKey.MouthOpen.ToString());
            if (mouth < 0) return;
            if (datas.Audio.isPlaying)
            {
                datas.Head.SetBlendShapeWeight(mouth, Mathf.Clamp01(Loudness(datas.Audio.clip, datas.Audio.time) / FullMouthLoudness) * 100f);
                datas.LipSyncing = true;
            }
            else if (datas.LipSyncing)
            {
                datas.Head.SetBlendShapeWeight(mouth, 0f);
                datas.LipSyncing = false;
            }
        }

        /// <summary>
        /// The RMS of the clip's samples from time on, over LoudnessWindow.
        /// </summary>
        static float Loudness(AudioClip clip, float time)
        {
            float[] samples = new float[System.Math.Max(1, (int)(clip.frequency * LoudnessWindow)) * clip.channels];
            clip.GetData(samples, (int)(time * clip.frequency));
            float sum = 0f;
            foreach (float s in samples) sum += s * s;
            return Mathf.Sqrt(sum / samples.Length);
        }
    }

    /// <summary>
    /// A blend shape moving From..To over Duration seconds.
    /// </summary>
    internal class BlendShapeTween
    {
        public int Index;
        public float From;
        public float To;
        public float Duration;
        public float Elapsed;
    }
}
