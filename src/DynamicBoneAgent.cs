namespace DrateRio
{
    /// <summary>
    /// Secondary bone motion switches. Body, hair and beard are toggled separately; each call
    /// returns whether it took effect.
    /// </summary>
    public interface DynamicBoneAgent
    {
        /// <summary>
        /// 开启身体
        /// </summary>
        /// <returns></returns>
        bool StartAllDynamicBone();

        /// <summary>
        /// 停止身体
        /// </summary>
        /// <returns></returns>
        bool StopAllDynamicBone();

        /// <summary>
        /// 开启头发
        /// </summary>
        /// <returns></returns>
        bool StartHair();

        /// <summary>
        /// 开启胡子
        /// </summary>
        /// <returns></returns>
        bool StartBread();

        /// <summary>
        /// 关闭头发
        /// </summary>
        /// <returns></returns>
        bool StopHair();

        /// <summary>
        /// 关闭胡子
        /// </summary>
        /// <returns></returns>
        bool StopBeard();
    }
}
