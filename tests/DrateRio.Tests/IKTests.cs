/*
 * These xUnit tests cover the IKAgent from AnimationPlayer: looking at targets, placing the feet
 * on the ground and moving hands to grab points, all on a Scene humanoid. The constructor gets the
 * agent with heard.Add, so heard already holds that success when each test starts. The expected
 * lists in the grab and GetIKAgent tests therefore begin with it. Rotations are checked as the
 * angle from identity, the bones' untouched facing, and positions with Scene.Near.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DrateRio.Tests
{
    public class IKTests
    {
        readonly GameObject avatar = Scene.Humanoid();
        readonly List<FinishData> heard = new List<FinishData>();
        readonly IKAgent ik;
        Transform Head => Scene.Bone(avatar, HumanBodyBones.Head);

        public IKTests()
        {
            ik = AnimationPlayer.GetIKAgent(avatar, heard.Add);
        }

        // Degrees the bone has turned from facing +z.
        static float Turned(Transform bone) => Quaternion.Angle(Quaternion.identity, bone.rotation);

        [Fact]
        public void LookAt_TurnsEachPartByItsWeightWithinItsClamp_AndStopEndsIt()
        {
            // The target is far out on +x at y 1.7. With 0.5 as the first weight the head is
            // expected to turn 45°, the spine not at all, and the eyes to keep the head's
            // rotation.
            Vector3 right = new Vector3(10f, 1.7f, 0f);
            ik.LookAt(right, 0.5f, 0f, 1f, 0f);
            Scene.Frames(3);
            Assert.Equal(45f, Turned(Head), 1);
            Assert.Equal(0f, Turned(Scene.Bone(avatar, HumanBodyBones.Spine)), 1);
            Assert.Equal(0f, Quaternion.Angle(Head.rotation, Scene.Bone(avatar, HumanBodyBones.LeftEye).rotation), 1);
            // With the longer overload the head stays at 45°, while the right eye is expected to
            // aim straight at the target, turning further than the head.
            ik.LookAt(right, 1f, 0f, 1f, 1f, 0f, 0.75f, 0f);
            Scene.Frames(3);
            Assert.Equal(45f, Turned(Head), 1);
            Transform eye = Scene.Bone(avatar, HumanBodyBones.RightEye);
            Scene.Near((right - eye.position).normalized, eye.rotation * Vector3.forward);
            // StopLookIK returns the head to its untouched rotation within one frame.
            Assert.True(ik.StopLookIK());
            Scene.Frames(1);
            Assert.Equal(0f, Turned(Head), 1);
        }

        [Fact]
        public void LookFollow_KeepsTurningTowardTheMovingObject_AndLookAtDoesNot()
        {
            GameObject ball = new GameObject("ball");
            ball.transform.position = new Vector3(10f, 1.7f, 0f);
            // LookFollow reads the ball's position every frame, so moving the ball behind to -z
            // turns the head 180°. LookAt on the same object takes its position once, so moving
            // the ball back to +x leaves the head at 180°.
            ik.LookFollow(ball, 1f, 0f);
            Scene.Frames(1);
            ball.transform.position = new Vector3(0f, 1.7f, -10f);
            Scene.Frames(1);
            Assert.Equal(180f, Turned(Head), 1);
            ik.LookAt(ball, 1f, 0f);
            ball.transform.position = new Vector3(10f, 1.7f, 0f);
            Scene.Frames(1);
            Assert.Equal(180f, Turned(Head), 1);
        }

        [Fact]
        public void GroundIK_PutsTheFeetOnTheColliderBelow_OnlyOnTheGivenLayers()
        {
            // The box is 0.1 thick and centred at y 0.25, so its top is at 0.3, where both feet
            // are expected to land.
            GameObject ground = new GameObject("ground") { layer = 8 };
            ground.AddComponent<BoxCollider>().size = new Vector3(10f, 0.1f, 10f);
            ground.transform.position = new Vector3(0f, 0.25f, 0f);
            Transform foot = Scene.Bone(avatar, HumanBodyBones.LeftFoot);
            ik.StartGroundIK();
            Scene.Frames(1);
            Assert.Equal(0.3f, foot.position.y, 3);
            Assert.Equal(0.3f, Scene.Bone(avatar, HumanBodyBones.RightFoot).position.y, 3);
            Assert.True(ik.StopGroundIK());
            foot.position = new Vector3(-0.1f, 0.1f, 0f);
            // With the foot lowered to 0.1, a mask of layer 9 alone misses the layer-8 ground and
            // the foot stays put; a layer-8 mask lifts it to 0.3 again. The call with no argument
            // found this ground, so its default mask includes layer 8.
            ik.StartGroundIK(1 << 9);
            Scene.Frames(1);
            Assert.Equal(0.1f, foot.position.y, 3);
            ik.StartGroundIK(1 << 8);
            Scene.Frames(1);
            Assert.Equal(0.3f, foot.position.y, 3);
        }

        [Fact]
        public void GrabIK_MovesTheHandOverTheTimeAndFollowsTheTarget_AndRefusesNulls()
        {
            GameObject cup = new GameObject("cup");
            cup.transform.position = new Vector3(-0.5f, 1.2f, 0.4f);
            Transform handle = Scene.Child(cup, "handle", new Vector3(0f, 0.1f, 0f)).transform;
            Transform left = Scene.Bone(avatar, HumanBodyBones.LeftHand);
            Transform right = Scene.Bone(avatar, HumanBodyBones.RightHand);
            // A 1 s grab moves the left hand toward the handle. At 0.5 s it is between 0.05 and
            // 0.5 away, at 1.1 s it is on the handle, and it then follows the handle when the cup
            // moves. A hand fit with time 0 puts the right hand on the cup within one frame.
            ik.StartLeftGrabIK(handle, cup, 1f, heard.Add);
            Scene.Frames(5);
            Assert.InRange(Vector3.Distance(left.position, handle.position), 0.05f, 0.5f);
            Scene.Frames(6);
            Scene.Near(handle.position, left.position);
            cup.transform.position = new Vector3(-0.6f, 1.3f, 0.5f);
            Scene.Frames(1);
            Scene.Near(handle.position, left.position);
            ik.StartRightHandFit(cup, 0f, heard.Add);
            Scene.Frames(1);
            Scene.Near(cup.transform.position, right.position);

            // A null grab point or a null target is refused through the callback. Stop ends every
            // IK, so when the cup drops to the origin the left hand stays above y 1.
            ik.StartRightGrabIK(null, cup, 1f, heard.Add);
            ik.StartLeftHandFit(null, 1f, heard.Add);
            Assert.True(ik.Stop());
            cup.transform.position = new Vector3(0f, 0f, 0f);
            Scene.Frames(1);
            Assert.True(left.position.y > 1f);
            Assert.Equal(new[] { new FinishData(true, ""), new FinishData(true, ""), new FinishData(true, ""), new FinishData(false, "grabPosition is null"), new FinishData(false, "target is null") }, heard);
        }

        [Fact]
        public void GetIKAgent_ReportsANullObjectAndMissingBones()
        {
            GameObject bare = new GameObject("bare");
            bare.AddComponent<Animator>();
            Assert.Null(AnimationPlayer.GetIKAgent(null, heard.Add));
            Assert.Null(AnimationPlayer.GetIKAgent(bare, heard.Add));
            // The first success comes from GetIKAgent in the constructor. An object with an
            // Animator but no bones gives "IK Init Error".
            Assert.Equal(new[] { new FinishData(true, ""), new FinishData(false, "gameObject is null"), new FinishData(false, "IK Init Error") }, heard);
        }
    }
}
