/*
 * These xUnit tests cover the MorpherAgent from AnimationPlayer, which drives a face mesh's blend
 * shapes from audio loudness, single keys or animation clips. The constructor puts a
 * SkinnedMeshRenderer named Face under the head with two blend shapes. MouthOpen is index 0 and
 * Smile index 1, which Mouth and Smile read back. Audio is built in memory or written under
 * Scene.NdrDir, and one Scene frame again counts as 0.1 s.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

namespace DrateRio.Tests
{
    public class MorpherTests
    {
        const string FacePath = "Hips/Spine/Chest/Neck/Head/Face";
        readonly GameObject avatar = Scene.Humanoid();
        readonly SkinnedMeshRenderer face;
        readonly List<FinishData> heard = new List<FinishData>();
        float Mouth => face.GetBlendShapeWeight(0);
        float Smile => face.GetBlendShapeWeight(1);

        public MorpherTests()
        {
            face = Scene.Child(Scene.Bone(avatar, HumanBodyBones.Head).gameObject, "Face", Vector3.zero).AddComponent<SkinnedMeshRenderer>();
            face.sharedMesh = new Mesh();
            face.sharedMesh.AddBlendShapeFrame("MouthOpen", 100f, null, null, null);
            face.sharedMesh.AddBlendShapeFrame("Smile", 100f, null, null, null);
        }

        // Half a second of silence, then half a second at a loudness (RMS) of 0.1, 1000 samples a second.
        static float[] Speech()
        {
            float[] samples = new float[1000];
            for (int i = 500; i < samples.Length; i++) samples[i] = i % 2 == 0 ? 0.1f : -0.1f;
            return samples;
        }

        [Fact]
        public void MorpherPlayAudio_OpensTheMouthByLoudnessWhileItPlays_AndTheAudioCallsActOnIt()
        {
            // One channel, 1000 samples at 1000 Hz: a clip one second long.
            AudioClip speech = AudioClip.Create("speech", 1000, 1, 1000, false);
            speech.SetData(Speech(), 0);
            MorpherAgent agent = AnimationPlayer.MorpherPlay(avatar, speech, heard.Add);
            // At 0.2 s the clip is still silent, so the mouth is shut. After a jump to 0.6 and one
            // frame, the audio time is 0.7 and the loudness of 0.1 is expected to open the mouth
            // to weight 40.
            Scene.Frames(2);
            Assert.Equal(0f, Mouth);
            Assert.True(agent.SetAudioTime(0.6f));
            Scene.Frames(1);
            Assert.Equal(40f, Mouth, 2);
            Assert.Equal(0.7f, agent.GetAudioTime(), 3);
            // While paused, the mouth is expected shut and the audio time held at 0.7.
            agent.PauseAudio();
            Scene.Frames(2);
            Assert.Equal(0f, Mouth);
            Assert.Equal(0.7f, agent.GetAudioTime(), 3);
            agent.ResumeAudio();
            Scene.Frames(1);
            Assert.Equal(40f, Mouth, 2);
            // Mute is set on the avatar's AudioSource. Five frames from 0.8 run past the
            // one-second end, and the mouth is expected back at 0.
            Assert.True(agent.SetAudioMute(true));
            Assert.True(avatar.GetComponent<AudioSource>().mute);
            Assert.Same(speech, agent.GetAudio());
            Scene.Frames(5);
            Assert.Equal(0f, Mouth);
            // Play with a null clip returns false and reports a failure, which follows
            // MorpherPlay's success in heard.
            Assert.False(agent.Play((AudioClip)null, heard.Add));
            Assert.Equal(new[] { true, false }, heard.ConvertAll(d => d.Success));
        }

        [Fact]
        public void MorpherPlayString_LoadsAGuidFromNdrOrALocalFile_AndRefusesAnythingElse()
        {
            // The GUID-named file has no extension, unlike local.wav. The loaded clip takes the
            // GUID or the file name without its extension as its name. Successes here carry a null
            // error rather than an empty one.
            string dir = Scene.NdrDir();
            string guid = "00000000-0000-0000-0000-0000000000a1";
            string local = Path.Combine(dir, "local.wav");
            Scene.Wav(Path.Combine(dir, guid), Speech(), 1000);
            Scene.Wav(local, Speech(), 1000);
            MorpherAgent agent = AnimationPlayer.MorpherPlay(avatar, guid, heard.Add);
            Scene.Frames(1);
            Assert.Equal(guid, agent.GetAudio().name);
            Assert.True(agent.Play(local, heard.Add));
            Scene.Frames(1);
            Assert.Equal("local", agent.GetAudio().name);
            Assert.False(agent.Play("neither a guid nor a file", heard.Add));
            Assert.Equal(new[] { new FinishData(true, null), new FinishData(true, null), new FinishData(false, "输入错误，播放新动画失败") }, heard);
        }

        [Fact]
        public void MorpherPlayKey_MovesTheBlendShapeToItsValueOverTheTime_AndRefusesAKeyTheMeshLacks()
        {
            // Smile moves from 0 to 80 over one second: 40 at 0.5 s, and 80 from 1.1 s on. The
            // mesh has no Blink shape, so that Play returns false, yet MorpherPlay still returns
            // an agent.
            AnimationPlayer.MorpherPlay(avatar, BlendShapeKey.Smile, 80f, 1f, heard.Add);
            Scene.Frames(5);
            Assert.Equal(40f, Smile, 2);
            Scene.Frames(6);
            Assert.Equal(80f, Smile, 2);
            Assert.False(AnimationPlayer.MorpherPlay(avatar, BlendShapeKey.Blink).Play(BlendShapeKey.Blink, 100f, 1f));
        }

        [Fact]
        public void MorpherPlayAnimation_PlaysOnTheMorpherLayerWithItsMask_AndIsControlled()
        {
            // Smile rises from 0 to 100 over the clip. The other two curves test the morpher
            // layer's mask: at 0.5 s the hips keep x 0 while the left hand takes y 5.
            AnimationClip clip = Scene.Clip(FacePath, "blendShape.Smile", 0, 0, 1, 100);
            clip.SetCurve("Hips", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, 9)));
            clip.SetCurve(Scene.LeftHandPath, typeof(Transform), "localPosition.y", new AnimationCurve(new Keyframe(0, 5)));
            MorpherAgent agent = AnimationPlayer.MorpherPlay(avatar, clip, heard.Add);
            Scene.Frames(5);
            Assert.Equal(50f, Smile, 2);
            Assert.Equal(0f, Scene.Bone(avatar, HumanBodyBones.Hips).localPosition.x);
            Assert.Equal(5f, Scene.Bone(avatar, HumanBodyBones.LeftHand).localPosition.y);
            // Paused for two frames the layer stays at 0.5. One more frame reaches 0.6, and Stop
            // then holds Smile at 60.
            agent.Pause();
            Scene.Frames(2);
            Assert.Equal(0.5f, agent.GetAnimationLayerAgent().GetTime(), 3);
            agent.Resume();
            Scene.Frames(1);
            agent.Stop();
            Scene.Frames(2);
            Assert.Equal(60f, Smile, 2);

            // The bundle holds a constant Smile of 20 and is loaded by path with
            // AssetType.AnimationClip. One frame later Smile is 20, and both plays have reported
            // success.
            string bundle = Path.Combine(Scene.NdrDir(), "smile.bundle");
            Scene.Bundle(bundle, FacePath, "blendShape.Smile", "0 20 1 20");
            Assert.True(AnimationPlayer.MorpherPlay(avatar, bundle, AssetType.AnimationClip, heard.Add) != null);
            Scene.Frames(1);
            Assert.Equal(20f, Smile, 2);
            Assert.Equal(new[] { true, true }, heard.ConvertAll(d => d.Success));
        }

        [Fact]
        public void GetMorpherAgent_ReportsANullObjectAndAMissingBlendShapeMesh()
        {
            // A humanoid without Face is refused with "Blend Shapes Not Find", and so is the head,
            // although its child Face holds the renderer.
            Assert.Null(AnimationPlayer.GetMorpherAgent(null, null, heard.Add));
            Assert.Null(AnimationPlayer.GetMorpherAgent(Scene.Humanoid(), null, heard.Add));
            Assert.Null(AnimationPlayer.GetMorpherAgent(avatar, Scene.Bone(avatar, HumanBodyBones.Head).gameObject, heard.Add));
            Assert.Equal(new[] { new FinishData(false, "gameObject is null"), new FinishData(false, "Blend Shapes Not Find"), new FinishData(false, "Blend Shapes Not Find") }, heard);
        }
    }
}
