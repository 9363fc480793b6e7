namespace DrateRio
{
    /// <summary>
    /// Names a blend shape of the head mesh; the mesh's shape has the key's name.
    /// </summary>
    public enum BlendShapeKey
    {
        /// <summary>
        /// 张嘴，口型同步驱动此形状
        /// </summary>
        MouthOpen,
        Blink,
        Smile,
        Frown,
        Surprise
    }
}
