/*
 * Finds the first Animator in go or its children and returns the AnimationDatas on that Animator's
 * object, adding one when absent, so repeated calls reuse one component.
 */
using DrateRio.Covert;
using UnityEngine;

namespace DrateRio
{
    public static class AnimationDatasExt
    {
        public static AnimationDatas GetAnimationDatas(this GameObject go)
        {
            Animator animator = go.GetComponentInChildren<Animator>();
            AnimationDatas datas = animator.GetComponent<AnimationDatas>();
            if (datas != null) return datas;

            datas = animator.gameObject.AddComponent<AnimationDatas>();

            return datas;
        }
    }
}
