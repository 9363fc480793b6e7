/*
 * These xUnit tests drive AnimationPlayer, and the AnimationAgent and LayerAgent it returns, on a
 * new humanoid from Scene, stepping time with Scene.Frames and reading bone local positions and
 * layer times. xUnit builds a new instance for each test, so each test gets its own avatar, and
 * heard gathers only the FinishData reported during that test. The asserts take one Scene frame as
 * 0.1 s of play at speed 1, since two frames read back as 0.2. Scene.Clip is given two keys, a
 * time and value pair each, on one transform property.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DrateRio.Tests
{
    public class BodyAnimationTests
    {
        readonly GameObject avatar = Scene.Humanoid();
        readonly List<FinishData> heard = new List<FinishData>();
        Transform Hips => Scene.Bone(avatar, HumanBodyBones.Hips);
        Transform LeftHand => Scene.Bone(avatar, HumanBodyBones.LeftHand);

        // Hips x runs 0..2 over one second.
        static AnimationClip Walk() => Scene.Clip("Hips", "localPosition.x", 0, 0, 1, 2);

        [Fact]
        public void Play_MovesTheBonesFrameByFrameAndReportsTheEndOnce()
        {
            // Loop false plays the clip once. Five frames reach t 0.5, so x is 1. Eleven frames
            // would pass the end, but x stops at the last key's 2, and the end is reported only
            // then.
            AnimationPlayer.Play(avatar, Walk(), new AnimationParam { Loop = false }, heard.Add);
            Scene.Frames(5);
            Assert.Equal(1f, Hips.localPosition.x, 3);
            Assert.Empty(heard);
            Scene.Frames(6);
            Assert.Equal(2f, Hips.localPosition.x, 3);
            // The bone is reset after the end and is expected to stay at 0, so a finished play no
            // longer writes the pose. heard still holds a single success, so later frames do not
            // report the end again.
            Hips.localPosition = Vector3.zero;
            Scene.Frames(3);
            Assert.Equal(0f, Hips.localPosition.x, 3);
            Assert.Equal(new[] { new FinishData(true, "") }, heard);
        }

        [Fact]
        public void Time_WrapsWhenLooping_RunsBackwardsInsideItsRange_AndFadesIn()
        {
            // With no parameters the clip loops: 12 frames reach 1.2, which wraps to 0.2, giving x
            // 0.4.
            AnimationPlayer.Play(avatar, Walk());
            Scene.Frames(12);
            Assert.Equal(0.4f, Hips.localPosition.x, 3);

            List<float> progress = new List<float>();
            // Reversed at double speed inside 0.2..0.6, time starts at 0.6 and falls 0.2 a frame.
            // One frame gives 0.4 (x 0.8), the next reaches the start 0.2 (x 0.4), and it stays
            // there. PlayOnceCallback gets the share of the range covered: 0.2 of 0.4 is 0.5, then
            // 1.
            AnimationPlayer.Play(avatar, Walk(), new AnimationParam { StartTime = 0.2f, EndTime = 0.6f, Reverse = true, Speed = 2f, Loop = false, PlayOnceCallback = progress.Add }, heard.Add);
            Scene.Frames(1);
            Assert.Equal(0.8f, Hips.localPosition.x, 3);
            Scene.Frames(3);
            Assert.Equal(0.4f, Hips.localPosition.x, 3);
            Assert.Equal(0.5f, progress[0], 3);
            Assert.Equal(1f, progress[1], 3);
            Assert.Equal(new[] { new FinishData(true, "") }, heard);

            // This clip holds x at 4. By the test name the third argument fades in from the
            // previous pose (x 0.4), so at 0.5 s x lies strictly between the two and after 11
            // frames it is 4.
            AnimationPlayer.Play(avatar, Scene.Clip("Hips", "localPosition.x", 0, 4, 1, 4), 1f);
            Scene.Frames(5);
            Assert.InRange(Hips.localPosition.x, 0.5f, 3.9f);
            Scene.Frames(6);
            Assert.Equal(4f, Hips.localPosition.x, 3);
        }

        [Fact]
        public void Play_ReportsFailureForANullClip_AndForAPlayReplacedOrStopped()
        {
            // The null-clip call still returns an agent, and Stop is called on it below. Three
            // failures with non-empty errors are expected: one for the null clip, one for the
            // first Walk when the second replaces it, and one for the second when Stop ends it.
            AnimationAgent agent = AnimationPlayer.Play(avatar, (AnimationClip)null, new AnimationParam(), heard.Add);
            AnimationPlayer.Play(avatar, Walk(), new AnimationParam(), heard.Add);
            AnimationPlayer.Play(avatar, Walk(), new AnimationParam(), heard.Add);
            agent.Stop();
            Assert.Equal(3, heard.Count);
            Assert.All(heard, d => Assert.False(d.Success));
            Assert.All(heard, d => Assert.False(string.IsNullOrEmpty(d.Error)));
        }

        [Fact]
        public void GetAgent_ReportsMissingObjectOrAnimator_AndSuccess()
        {
            // Reports arrive in call order: a null object, an object without an Animator, then the
            // humanoid, which has an Animator.
            Assert.Null(AnimationPlayer.GetAgent(null, heard.Add));
            Assert.Null(AnimationPlayer.GetAgent(new GameObject("no animator"), heard.Add));
            Assert.NotNull(AnimationPlayer.GetAgent(avatar, heard.Add));
            Assert.Equal(new[] { new FinishData(false, "gameObject is null"), new FinishData(false, "animator is null"), new FinishData(true, "") }, heard);
        }

        [Fact]
        public void AnimationAgent_PausesResumesSpeedsAndStopsEveryLayer_AndSwitchesTheAnimator()
        {
            AnimationAgent agent = AnimationPlayer.GetAgent(avatar);
            // Play sets the base layer and PlayWith adds a layer above it; both accept a null
            // AnimationParam.
            LayerAgent bottom = agent.Play(Walk(), null);
            LayerAgent top = agent.PlayWith(Walk(), null);
            Scene.Frames(2);
            // Agent-level Pause, Resume, SetSpeed and Stop act on both layers. Three paused frames
            // leave 0.2, one frame at speed 2 adds 0.2, and Stop freezes the time at 0.4 instead
            // of resetting it.
            agent.Pause();
            Scene.Frames(3);
            Assert.Equal(new[] { 0.2f, 0.2f }, new[] { bottom.GetTime(), top.GetTime() });
            agent.Resume();
            agent.SetSpeed(2f);
            Scene.Frames(1);
            Assert.Equal(new[] { 0.4f, 0.4f }, new[] { bottom.GetTime(), top.GetTime() });
            agent.Stop();
            Scene.Frames(2);
            Assert.Equal(new[] { 0.4f, 0.4f }, new[] { bottom.GetTime(), top.GetTime() });

            Animator animator = avatar.GetComponent<Animator>();
            // SetAnimatorState flips the Animator's enabled flag. heard holds only the static
            // overload's success, because GetAgent here was given no callback.
            Assert.True(agent.SetAnimatorState(false));
            Assert.False(animator.enabled);
            AnimationPlayer.SetAnimatorState(avatar, true, heard.Add);
            Assert.True(animator.enabled);
            Assert.Equal(new[] { new FinishData(true, "") }, heard);
        }

        [Fact]
        public void PlayWith_AddsALayerWhoseMaskLeavesTheRestToTheBase()
        {
            AnimationClip wave = Scene.Clip(Scene.LeftHandPath, "localPosition.y", 0, 5, 1, 5);
            wave.SetCurve("Hips", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, 9)));
            // The wave layer has curves for the left hand (y 5) and the hips (x 9). With a
            // left-hand mask only the hand takes its value, and the hips keep the base Walk value,
            // 1 at t 0.5.
            AnimationAgent agent = AnimationPlayer.Play(avatar, Walk(), new AnimationParam());
            agent.PlayWith(wave, new AnimationParam { Mask = new List<SkeletonPart> { SkeletonPart.leftHand } });
            Scene.Frames(5);
            Assert.Equal(1f, Hips.localPosition.x, 3);
            Assert.Equal(5f, LeftHand.localPosition.y, 3);
        }

        [Fact]
        public void LayerAgent_ActsOnItsOwnLayerOnly()
        {
            AnimationAgent agent = AnimationPlayer.GetAgent(avatar);
            LayerAgent bottom = agent.Play(Walk(), null);
            AnimationClip wave = Scene.Clip(Scene.LeftHandPath, "localPosition.y", 0, 0, 1, 1);
            LayerAgent layer = agent.PlayWith(wave, null);
            // Pausing the upper layer leaves the base running, so after four frames the base is at
            // 0.4 and the layer at 0.2. At speed 2 the layer then gains 0.2 in a frame while the
            // base gains 0.1, and reversing takes 0.2 off again.
            Scene.Frames(2);
            layer.Pause();
            Scene.Frames(2);
            Assert.Equal(new[] { 0.4f, 0.2f }, new[] { bottom.GetTime(), layer.GetTime() });
            layer.Resume();
            layer.SetSpeed(2f);
            Scene.Frames(1);
            Assert.Equal(new[] { 0.5f, 0.4f }, new[] { bottom.GetTime(), layer.GetTime() });
            layer.SetReverse(true);
            Scene.Frames(1);
            Assert.Equal(0.2f, layer.GetTime(), 3);

            float progress = 0f;
            layer.SetReverse(false);
            layer.SetSpeed(1f);
            layer.SetLoop(false);
            layer.SetPlayOnceCallback(p => progress = p);
            // With looping off, the layer goes from 0.9 to the clip end 1 in one frame and stays
            // there; the once callback's last value is 1.
            layer.SetTime(0.9f);
            Scene.Frames(2);
            Assert.Equal(new[] { 1f, 1f }, new[] { layer.GetTime(), progress });

            AnimationClip reach = Scene.Clip(Scene.LeftHandPath, "localPosition.y", 0, 0, 1, 1);
            reach.SetCurve("Hips", typeof(Transform), "localPosition.x", new AnimationCurve(new Keyframe(0, 9)));
            // After the range is set to 0.5..0.8 and the clip swapped, the time 0.6 four frames
            // later matches play from 0.5 to 0.9, wrapped back by the 0.3 range length. With no
            // mask the layer's hips curve overrides the base, so x is 9.
            layer.SetStartTime(0.5f);
            layer.SetEndTime(0.8f);
            layer.SetLoop(true);
            layer.SetAnimation(reach);
            Assert.Same(reach, layer.GetAnimation());
            Scene.Frames(4);
            Assert.Equal(0.6f, layer.GetTime(), 3);
            Assert.Equal(9f, Hips.localPosition.x, 3);
            // Once the layer is masked to the left hand, the hips return to the base Walk value (x
            // = 2 × base time) while the hand follows the reach curve at t 0.7.
            layer.SetMask(new List<SkeletonPart> { SkeletonPart.leftHand });
            Scene.Frames(1);
            Assert.Equal(0.7f, LeftHand.localPosition.y, 3);
            Assert.Equal(2f * bottom.GetTime(), Hips.localPosition.x, 3);

            // Stop freezes this layer's time at 0.7. Play then restarts it with the new clip at
            // half speed, 0.05 a frame, so two frames give time 0.1 and hand y 0.1.
            layer.Stop();
            Scene.Frames(2);
            Assert.Equal(0.7f, layer.GetTime(), 3);
            layer.Play(wave, new AnimationParam { Speed = 0.5f }, heard.Add);
            Scene.Frames(2);
            Assert.Equal(0.1f, layer.GetTime(), 3);
            Assert.Equal(0.1f, LeftHand.localPosition.y, 3);
        }
    }
}
