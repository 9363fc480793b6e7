/*
 * Exercises clips fetched by GUID from a temporary resource folder. A newer request on the same
 * layer overrides an older one and reports this through the older request's callback. Also covers
 * loading audio and animation clips from local paths.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace DrateRio.Tests
{
    public class ResourceTests
    {
        const string Walk = "00000000-0000-0000-0000-000000000001";
        const string Jump = "00000000-0000-0000-0000-000000000002";
        readonly string dir = Scene.NdrDir();
        readonly GameObject avatar = Scene.Humanoid();
        readonly List<FinishData> heard = new List<FinishData>();
        Transform Hips => Scene.Bone(avatar, HumanBodyBones.Hips);

        /// <summary>
        /// Writes two one-curve bundles into the folder before each test. Walk moves Hips x from 0
        /// at 0 s to 2 at 1 s, and Jump holds Hips y at 3.
        /// </summary>
        public ResourceTests()
        {
            Scene.Bundle(Path.Combine(dir, Walk), "Hips", "localPosition.x", "0 0 1 2");
            Scene.Bundle(Path.Combine(dir, Jump), "Hips", "localPosition.y", "0 3 1 3");
        }

        [Fact]
        public void PlayByGuid_PlaysOnlyTheLatestRequest_AndReportsTheServersError()
        {
            AnimationPlayer.Play(avatar, Walk, new AnimationParam(), heard.Add);
            AnimationPlayer.Play(avatar, Jump, 0f, heard.Add);
            Scene.Frames(1);
            // Only Jump played: y is 3 and x stays at its rest value of 0. Walk's callback gets
            // the override report, and Jump's callback has not fired yet.
            Assert.Equal(new Vector3(0f, 3f, 0f), Hips.localPosition);
            Assert.Equal(new[] { new FinishData(false, "被后续动画覆盖") }, heard);

            // A GUID with no file behind it fails on the next frame, with an error that names the
            // GUID.
            AnimationPlayer.Play(avatar, "00000000-0000-0000-0000-00000000dead", new AnimationParam(), heard.Add);
            Scene.Frames(1);
            Assert.False(heard[1].Success);
            Assert.Contains("00000000-0000-0000-0000-00000000dead", heard[1].Error);
        }

        [Fact]
        public void PlayByGuid_IsOverriddenOnlyByALaterPlayOnItsOwnLayer()
        {
            AnimationPlayer.Play(avatar, Walk, new AnimationParam(), heard.Add);
            AnimationPlayer.Play(avatar, Walk, new AnimationParam { Speed = 2f });
            Scene.Frames(1);
            // The double-speed Walk overrides the first one: a single 0.1 s frame reaches 0.2 s,
            // so x is 0.4.
            Assert.Equal(0.4f, Hips.localPosition.x, 3);

            LayerAgent upper = AnimationPlayer.GetAgent(avatar).PlayWith(Scene.Clip("Hips", "localPosition.y", 0, 1, 1, 1), null);
            upper.Play(Jump, null, heard.Add);
            AnimationPlayer.Play(avatar, Walk, new AnimationParam());
            Scene.Frames(1);
            // The base-layer Walk does not override Jump on the upper layer, so both apply: x is
            // 0.2 from Walk at 0.1 s, and y is 3 from Jump.
            Assert.Equal(new Vector3(0.2f, 3f, 0f), Hips.localPosition);

            AnimationPlayer.Play(avatar, Walk, new AnimationParam(), heard.Add);
            AnimationPlayer.Play(avatar, Scene.Clip("Hips", "localPosition.x", 0, -1, 1, -1), new AnimationParam());
            Scene.Frames(1);
            Assert.Equal(-1f, Hips.localPosition.x, 3);
            // Two reports: the first Walk replaced by the double-speed Walk, and the last Walk
            // replaced by the clip.
            Assert.Equal(new[] { new FinishData(false, "被后续动画覆盖"), new FinishData(false, "被后续动画覆盖") }, heard);
        }

        [Fact]
        public void PlayWithGuid_AndLayerAgentPlayAndSetAnimationByGuid_PlayTheLoadedClip()
        {
            LayerAgent layer = AnimationPlayer.GetAgent(avatar).PlayWith(Walk, null, heard.Add);
            Scene.Frames(1);
            Assert.Equal(0.2f, Hips.localPosition.x, 3);
            layer.SetAnimation(Jump);
            Scene.Frames(1);
            Assert.Equal(3f, Hips.localPosition.y, 3);
            layer.Play(Walk, new AnimationParam { Speed = 2f });
            Scene.Frames(1);
            // Play restarts the layer's clip, so at double speed one frame reaches 0.2 s and x is
            // 0.4. The PlayWith callback heard only one override in total.
            Assert.Equal(0.4f, Hips.localPosition.x, 3);
            Assert.Equal(new[] { new FinishData(false, "被后续动画覆盖") }, heard);
        }

        [Fact]
        public void LocalPaths_LoadAudioAndAnimation_AndFailForMissingOrWrongFiles()
        {
            string wav = Path.Combine(dir, "voice.wav");
            string empty = Path.Combine(dir, "empty.bundle");
            Scene.Wav(wav, new float[500], 1000);
            File.WriteAllText(empty, "AssetBundle\n");
            AudioClip audio = null;
            AnimationClip clip = null;
            List<string> errors = new List<string>();
            AnimationResource.GetAudioClipWithLocalPath(wav, c => audio = c, errors.Add);
            AnimationResource.GetAnimationClipWithLocalPath(Path.Combine(dir, Walk), c => clip = c, errors.Add);
            AnimationResource.GetAnimationClipWithLocalPath(Path.Combine(dir, "missing"), c => errors.Add("loaded"), errors.Add);
            AnimationResource.GetAnimationClipWithLocalPath(empty, c => errors.Add("loaded"), errors.Add);
            AnimationResource.GetAudioClipWithLocalPath(empty, c => errors.Add("loaded"), errors.Add);
            // The audio callback has not run before a frame is processed.
            Assert.Null(audio);
            Scene.Frames(1);
            // 500 samples at 1000 Hz give 0.5 s, and Walk's last key at 1 s gives a length of 1.
            Assert.Equal(0.5f, audio.length);
            Assert.Equal(1f, clip.length);
            // The missing file, and the header-only bundle read as animation and as audio, each
            // report one error and never call the success callback.
            Assert.Equal(3, errors.Count);
            Assert.DoesNotContain("loaded", errors);
        }
    }
}
