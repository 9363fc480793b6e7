/*
 * Drives a humanoid's Head and LeftHand bones through the motion-edit agent and the static bone
 * helpers. It checks that edits hold against a playing clip, that pausing lets the clip show
 * through, and that stopping drops the edits. It also checks that a null object is reported
 * through the finish callback.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DrateRio.Tests
{
    public class MotionEditTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own avatar.
        /// </summary>
        readonly GameObject avatar = Scene.Humanoid();
        Transform Head => Scene.Bone(avatar, HumanBodyBones.Head);

        [Fact]
        public void EditedBones_HoldAgainstTheAnimation_PauseShowsIt_StopDropsTheEdits()
        {
            AnimationPlayer.Play(avatar, Scene.Clip("Hips/Spine/Chest/Neck/Head", "localPosition.x", 0, 0, 1, 1));
            MotionEditAgent editor = AnimationPlayer.GetMotionEditAgent(avatar);
            // Before Start, both Pause and Resume refuse and return false.
            Assert.False(editor.Pause());
            Assert.False(editor.Resume());
            Assert.True(editor.Start());
            Vector3 place = new Vector3(0.5f, 2f, 0.3f);
            Quaternion turn = Quaternion.AngleAxis(30f, Vector3.up);
            editor.SetBonePosition(BoneType.Head, place);
            editor.SetBoneRotation(BoneType.Head, turn);
            // The clip's time keeps advancing under the edits: these three frames plus the paused
            // one bring it to 0.4 s, so the clip's x of 0.4 is what shows while paused.
            Scene.Frames(3);
            Scene.Near(place, editor.GetBonePosition(BoneType.Head));
            Assert.Equal(0f, Quaternion.Angle(turn, editor.GetBoneRotation(BoneType.Head)), 2);
            Assert.True(editor.Pause());
            Scene.Frames(1);
            Assert.Equal(0.4f, Head.localPosition.x, 3);
            Assert.True(editor.Resume());
            Scene.Frames(1);
            // After Resume, the edited world position holds again on the next frame.
            Scene.Near(place, Head.position);
            Assert.True(editor.Stop());
            Scene.Frames(1);
            // Stop drops the edits, so at 0.6 s the clip alone sets x to 0.6, and Pause is refused
            // again afterwards.
            Assert.Equal(0.6f, Head.localPosition.x, 3);
            Assert.False(editor.Pause());
        }

        [Fact]
        public void BoneHelpers_OnARootObject_SetAndReadBack()
        {
            Vector3 place = new Vector3(-1f, 1.5f, 0.2f);
            Quaternion turn = Quaternion.AngleAxis(45f, Vector3.forward);
            AnimationPlayer.SetBonePosition(avatar, BoneType.LeftHand, place);
            AnimationPlayer.SetBoneRotation(avatar, BoneType.LeftHand, turn);
            Scene.Near(place, AnimationPlayer.GetBonePosition(avatar, BoneType.LeftHand));
            Assert.Equal(0f, Quaternion.Angle(turn, AnimationPlayer.GetBoneRotation(avatar, BoneType.LeftHand)), 2);
        }

        [Fact]
        public void GetMotionEditAgent_ReportsANullObject()
        {
            List<FinishData> heard = new List<FinishData>();
            Assert.Null(AnimationPlayer.GetMotionEditAgent(null, heard.Add));
            Assert.Equal(new[] { new FinishData(false, "gameObject is null") }, heard);
        }
    }
}
