namespace DrateRio
{
    /// <summary>
    /// Tells the string overload of MorpherAgent.Play how to load and use the input.
    /// </summary>
    public enum AssetType
    {
        /// <summary>
        /// 动画资源
        /// </summary>
        AnimationClip,

        /// <summary>
        /// 音频资源
        /// </summary>
        AudioClip
    }
}
