using System;
using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Loads resources from the NDR server by GUID, each at the server's base address followed by
    /// its GUID; an unknown GUID reports the server's error to failure.
    /// </summary>
    public static class AnimationNDR
    {
        /// <summary>
        /// The NDR server's base address, ending in '/'; the game sets it before loading by GUID.
        /// </summary>
        public static string BaseUrl { get; set; }

        public static void GetAnimationClip(string guid, Action<AnimationClip> success, Action<string> failure)
        {
            AnimationResource.LoadAnimationClip(BaseUrl + guid, success, failure);
        }

        public static void GetAudioClip(string guid, Action<AudioClip> success, Action<string> failure)
        {
            AnimationResource.LoadAudioClip(BaseUrl + guid, success, failure);
        }
    }
}
