namespace ChartboostSDK
{
    /// <summary>
    /// Numbering starts at 1, so default(CBLevelType) is 0 and matches no member. The rest follow
    /// as 2 to 5, and inserting a member renumbers those after it.
    /// </summary>
    public enum CBLevelType
    {
        /// <summary>
        /// One or more categories indicating at which stage of progression a level was reached.
        /// Optional to include.
        /// </summary>
        HIGHEST_LEVEL_REACHED = 1,
        /// <summary>
        /// One or more categories indicating at which stage of progression a level was reached.
        /// Optional to include.
        /// </summary>
        CURRENT_AREA,
        /// <summary>
        /// One or more categories indicating at which stage of progression a level was reached.
        /// Optional to include.
        /// </summary>
        CHARACTER_LEVEL,
        /// <summary>
        /// When the level type other enums do not apply, and the level or difficulty is increasing.
        /// Typically used for numeric sequential leveling mechanisms.
        /// </summary>
        OTHER_SEQUENTIAL,
        /// <summary>
        /// When the level type other enums do not apply, and the level or difficulty is increasing.
        /// Typically used for non-sequential leveling mechanisms
        /// </summary>
        OTHER_NONSEQUENTIAL
    }

    /// <summary>
    /// Members take the implicit values 0, 1 and 2, so reordering them changes the number any
    /// stored or passed value relies on.
    /// </summary>
    public enum CBStatusBarBehavior
    {
        /// <summary>
        /// Use this option to prevent Chartboost from hiding the status bar when an ad is shown
        /// </summary>
        Ignore,
        /// <summary>
        /// Use this option to allow Chartboost to hide the status bar when an ad is shown, but keep the status bar
        /// buttons on screen.  On iOS 6 and below, this value is equivelent to Respect.
        /// </summary>
        RespectButtons,
        /// <summary>
        /// Use this option to allow Chartboost to hide the status bar when an ad is shown, including the status bar
        /// buttons when possible.
        /// </summary>
        Respect
    }
}
