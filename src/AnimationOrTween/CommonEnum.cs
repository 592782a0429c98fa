namespace AnimationOrTween
{
    /// <summary>
    /// Animation or tween event trigger.
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// The True and False variants fire only on that state of the paired event, while the plain
        /// member fires on both.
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

    /// <summary>
    /// Direction that the tween should play.
    /// </summary>
    public enum Direction
    {
        /// <summary>
        /// Signed values, so a direction can be negated to flip Reverse and Forward. Toggle is 0.
        /// </summary>
        Reverse = -1,
        Toggle = 0,
        Forward = 1,
    }

    /// <summary>
    /// Enable condition notifies the tween what to do when the object is disabled.
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Do not do anything. The object must already be active.
        /// </summary>
        DoNothing,

        /// <summary>
        /// Enable the object, and play the tween forward.
        /// </summary>
        EnableThenPlay,

        /// <summary>
        /// Ignore the fact that the object is disabled and always tween + the object won't be disabled after the tween finishes.
        /// </summary>
        IgnoreDisabledState,
    }

    /// <summary>
    /// Disable condition is only sent out with the OnFinish message.
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// Always disable the object after tweening finishes.
        /// </summary>
        DisableAfterReverse = -1,

        /// <summary>
        /// Don't do anything after the tween finishes.
        /// </summary>
        DoNotDisable = 0,

        /// <summary>
        /// Disable the object after the tweening finishes and if playing forward.
        /// </summary>
        DisableAfterForward = 1,
    }
}
