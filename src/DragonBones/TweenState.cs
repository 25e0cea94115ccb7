namespace DragonBones
{
    /// <summary>
    /// - Movement tween type.
    /// @see dragonBones.AnimationState
    /// @version DragonBones 3.0
    /// @language en_US
    /// </summary>
    /// <summary>
    /// - 动作渐变类型。
    /// @see dragonBones.AnimationState
    /// @version DragonBones 3.0
    /// @language zh_CN
    /// </summary>
    enum TweenState
    {
        /// <summary>
        /// - Does not allow tween between different animations.
        /// @version DragonBones 3.0
        /// @language en_US
        /// </summary>
        /// <summary>
        /// - 不对不同动画间进行过渡。
        /// @version DragonBones 3.0
        /// @language zh_CN
        /// </summary>
        None = 0,
        /// <summary>
        /// - Tween the animation only when you start a new animation and the last animation has completed.
        /// @version DragonBones 3.0
        /// @language en_US
        /// </summary>
        /// <summary>
        /// - 仅当开始新的动画，并且前一个动画已完成后，对不同动画间进行过渡。
        /// @version DragonBones 3.0
        /// @language zh_CN
        /// </summary>
        Once = 1,
        /// <summary>
        /// - Tween in every animation.
        /// @version DragonBones 3.0
        /// @language en_US
        /// </summary>
        /// <summary>
        /// - 对每一个动画都进行过渡。
        /// @version DragonBones 3.0
        /// @language zh_CN
        /// </summary>
        Always = 2
    }
}
