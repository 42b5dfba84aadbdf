namespace AnimationOrTween
{
    /// <summary>
    /// Animation's playback direction when activated via the Animation.
    /// </summary>

    [DoNotObfuscateNGUI]
    public enum Direction
    {
        /// <summary>
        /// The values are signs: Toggle (0) flips the current direction.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// What to do when the Animation->GameObject has been disabled.
    /// </summary>

    [DoNotObfuscateNGUI]
    public enum DisableCondition
    {
        /// <summary>
        /// Signs match Direction, so a condition can be compared with the finished direction.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    }

    /// <summary>
    /// What to do about an animation when its GameObject gets activated.
    /// </summary>

    [DoNotObfuscateNGUI]
    public enum EnableCondition
    {
        DoNothing,
        EnableThenPlay,
        IgnoreDisabledState,
    }

    /// <summary>
    /// When to start the animation. Equivalent to plugging coresponding methods OnHover, OnPress, and OnClick.
    /// </summary>
    [DoNotObfuscateNGUI]
    public enum Trigger
    {
        /// <summary>
        /// The Hover, Press, Activate and Select True/False variants fire only on that state of the
        /// event.
        /// </summary>
        OnClick,
        OnHover,
        OnPress,
        OnHoverTrue,
        OnHoverFalse,
        OnPressTrue,
        OnPressFalse,
        OnActivate,
        OnActivateTrue,
        OnActivateFalse,
        OnDoubleClick,
        OnSelect,
        OnSelectTrue,
        OnSelectFalse,
    }
}
