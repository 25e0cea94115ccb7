namespace DragonBones
{
    /// <summary>
    /// - The bone timeline rotation offset modes.
    /// @see dragonBones.BoneTimelineData
    /// @version DragonBones 4.5
    /// @language en_US
    /// </summary>
    /// <summary>
    /// - 骨骼时间轴旋转偏移模式。
    /// @see dragonBones.BoneTimelineData
    /// @version DragonBones 4.5
    /// @language zh_CN
    /// </summary>
    public enum OffsetMode
    {
        /// <summary>
        /// - No distortion effect.
        /// @version DragonBones 4.5
        /// @language en_US
        /// </summary>
        /// <summary>
        /// - 无扭曲效果。
        /// @version DragonBones 4.5
        /// @language zh_CN
        /// </summary>
        None = 0,
        /// <summary>
        /// - Additive.
        /// @version DragonBones 4.5
        /// @language en_US
        /// </summary>
        /// <summary>
        /// - 相加。
        /// @version DragonBones 4.5
        /// @language zh_CN
        /// </summary>
        Additive = 1,
        /// <summary>
        /// - Override.
        /// @version DragonBones 4.5
        /// @language en_US
        /// </summary>
        /// <summary>
        /// - 覆盖。
        /// @version DragonBones 4.5
        /// @language zh_CN
        /// </summary>
        Override = 2
    }
}
