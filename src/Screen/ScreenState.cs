namespace YAUTLFPSG.Screen
{
    /// <summary>
    /// Members follow the screen's lifecycle order; inserting one shifts the implicit numeric value
    /// of every later state.
    /// </summary>
    public enum ScreenState
    {
        /// <summary>
        /// The screen is transitioning on
        /// </summary>
        TransitionOn,
        
        /// <summary>
        /// The screen is fully onscreen (shown and updated)
        /// </summary>
        Active,

        /// <summary>
        /// The screen is transitioning off
        /// </summary>
        TransitionOff,

        /// <summary>
        /// The screen is hidden, removed from the stack
        /// </summary>
        Hidden
    }
}
