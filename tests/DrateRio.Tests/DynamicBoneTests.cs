/*
 * These xUnit tests cover the DynamicBoneAgent from AnimationPlayer, which turns swinging bone
 * chains on and off. The constructor hangs three chains, Hair and Beard on the head and Cape on
 * the chest. Each chain is a root holding a DynamicBone.DynamicBoneAgent component, with two bones
 * 0.1 below one another. Move jumps the whole avatar sideways, and Lag then measures each tip: a
 * simulated tip trails behind, and a held one stays at its rest offset.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace DrateRio.Tests
{
    public class DynamicBoneTests
    {
        readonly GameObject avatar = Scene.Humanoid();
        readonly List<FinishData> heard = new List<FinishData>();
        readonly Transform hair;
        readonly Transform beard;
        readonly Transform cape;

        public DynamicBoneTests()
        {
            hair = Chain(HumanBodyBones.Head, "Hair");
            beard = Chain(HumanBodyBones.Head, "Beard");
            cape = Chain(HumanBodyBones.Chest, "Cape");
        }

        // A chain root with a dynamic bone and two bones hanging 0.1 below each other; returns the tip.
        Transform Chain(HumanBodyBones on, string name)
        {
            // The root sits at the bone's own origin, and the returned tip is the second child,
            // 0.2 below it.
            GameObject root = Scene.Child(Scene.Bone(avatar, on).gameObject, name, Vector3.zero);
            root.AddComponent<DynamicBone.DynamicBoneAgent>();
            return Scene.Child(Scene.Child(root, name + "1", Vector3.down * 0.1f), name + "2", Vector3.down * 0.1f).transform;
        }

        // How far the tip is from where its parent holds it at rest.
        static float Lag(Transform tip) => Vector3.Distance(tip.position, tip.parent.position + Vector3.down * 0.1f);

        /// <summary>
        /// A one-unit jump in a single frame is large enough that a simulated chain's tip trails by
        /// more than 0.05.
        /// </summary>
        void Move()
        {
            avatar.transform.position += new Vector3(1f, 0f, 0f);
            Scene.Frames(1);
        }

        [Fact]
        public void StartAll_SwingsEveryChainAndSettlesBack_StopAllHoldsThemStill()
        {
            // heard gets only the success from GetDynamicBoneAgent; the start and stop calls
            // answer through their return values alone.
            DynamicBoneAgent agent = AnimationPlayer.GetDynamicBoneAgent(avatar, heard.Add);
            Assert.True(agent.StartAllDynamicBone());
            Move();
            Assert.All(new[] { hair, beard, cape }, tip => Assert.True(Lag(tip) > 0.05f));
            // 200 frames let the swing die out. After StopAllDynamicBone the tips follow their
            // bones rigidly, to within 1e-4.
            Scene.Frames(200);
            Assert.All(new[] { hair, beard, cape }, tip => Assert.True(Lag(tip) < 1e-3f));
            Assert.True(agent.StopAllDynamicBone());
            Move();
            Assert.All(new[] { hair, beard, cape }, tip => Assert.True(Lag(tip) < 1e-4f));
            Assert.Equal(new[] { new FinishData(true, "") }, heard);
        }

        [Fact]
        public void HairAndBeard_SwitchOnlyTheirOwnChains()
        {
            DynamicBoneAgent agent = AnimationPlayer.GetDynamicBoneAgent(avatar);
            // StartHair swings only the Hair chain. After StopHair, the next Move finds the hair
            // tip back at its rest offset although it lagged a frame before, so stopping does not
            // leave the swung pose. StartBread then swings only the Beard chain.
            Assert.True(agent.StartHair());
            Move();
            Assert.Equal(new[] { true, false, false }, new[] { Lag(hair) > 0.05f, Lag(beard) > 1e-4f, Lag(cape) > 1e-4f });
            Assert.True(agent.StopHair());
            Assert.True(agent.StartBread());
            Move();
            Assert.Equal(new[] { false, true, false }, new[] { Lag(hair) > 1e-4f, Lag(beard) > 0.05f, Lag(cape) > 1e-4f });
            Assert.True(agent.StopBeard());
            Move();
            Assert.True(Lag(beard) < 1e-4f);
        }

        [Fact]
        public void GetDynamicBoneAgent_ReportsANullObjectOrNoDynamicBones()
        {
            // A humanoid with no chains is refused with "DynamicBone Init Error", and a null
            // object with "gameObject is null".
            Assert.Null(AnimationPlayer.GetDynamicBoneAgent(null, heard.Add));
            Assert.Null(AnimationPlayer.GetDynamicBoneAgent(Scene.Humanoid(), heard.Add));
            Assert.Equal(new[] { new FinishData(false, "gameObject is null"), new FinishData(false, "DynamicBone Init Error") }, heard);
        }
    }
}
