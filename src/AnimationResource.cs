/*
 * Turns a local path or URL into a web request, waits for it to complete, and converts the
 * download: WAV audio into an AudioClip, or an AssetBundle's bytes into its first AnimationClip.
 * The local-path methods only build a file URL. Every load runs through Send, which calls failure
 * with the request's error and otherwise hands the finished request to the converter. Results
 * arrive later through the callbacks, not as return values.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

namespace DrateRio
{
    /// <summary>
    /// Loads animation and audio through the engine's web request: audio as WAV, an animation as
    /// an AssetBundle holding an AnimationClip. Failure hears the error, and success is not
    /// called then.
    /// </summary>
    public static class AnimationResource
    {
        public static void GetAnimationClipWithLocalPath(string path, Action<AnimationClip> success, Action<string> failure)
        {
            LoadAnimationClip(FileUrl(path), success, failure);
        }

        public static void GetAudioClipWithLocalPath(string path, Action<AudioClip> success, Action<string> failure)
        {
            LoadAudioClip(FileUrl(path), success, failure);
        }

        static string FileUrl(string path)
        {
            // GetFullPath resolves a relative path against the current directory before it becomes
            // a file URI.
            return new Uri(Path.GetFullPath(path)).AbsoluteUri;
        }

        internal static void LoadAnimationClip(string url, Action<AnimationClip> success, Action<string> failure)
        {
            Send(UnityWebRequest.Get(url), failure, (UnityWebRequest request) =>
            {
                AssetBundle bundle = AssetBundle.LoadFromMemory(request.downloadHandler.data);
                // A null bundle from unreadable bytes counts as holding no clips, so it reports
                // the same failure as an empty bundle.
                AnimationClip[] clips = bundle == null ? new AnimationClip[0] : bundle.LoadAllAssets<AnimationClip>();
                if (clips.Length == 0)
                {
                    if (failure != null) failure("no AnimationClip in " + url);
                }
                else if (success != null)
                {
                    // Only the first clip in the bundle is passed on.
                    success(clips[0]);
                }
            });
        }

        internal static void LoadAudioClip(string url, Action<AudioClip> success, Action<string> failure)
        {
            Send(UnityWebRequestMultimedia.GetAudioClip(url, AudioType.WAV), failure, (UnityWebRequest request) =>
            {
                if (success != null) success(DownloadHandlerAudioClip.GetContent(request));
            });
        }

        static void Send(UnityWebRequest request, Action<string> failure, Action<UnityWebRequest> loaded)
        {
            // The handler runs when the request completes; when failure is null, an error is
            // dropped without notice.
            request.SendWebRequest().completed += (AsyncOperation operation) =>
            {
                if (request.result == UnityWebRequest.Result.Success)
                {
                    loaded(request);
                }
                else if (failure != null)
                {
                    failure(request.error);
                }
            };
        }
    }
}
