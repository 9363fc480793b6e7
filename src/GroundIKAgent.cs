using UnityEngine;

namespace DrateRio
{
    /// <summary>
    /// Puts the feet on the ground below them.
    /// </summary>
    public interface GroundIKAgent
    {
        /// <summary>
        /// The layers whose colliders count as ground; all of them unless set.
        /// </summary>
        LayerMask Layers { get; set; }

        /// <summary>
        /// 开启双脚触地
        /// </summary>
        bool Start();

        /// <summary>
        /// 停止双脚触地
        /// </summary>
        bool Stop();
    }
}
