namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Used for setting and getting the active screen.
    /// </summary>
    internal enum TScreenType
    {
        /// <summary>
        /// Journal log screen.
        /// </summary>
        JournalLog,

        /// <summary>
        /// Journal page screen.
        /// </summary>
        JournalPage,

        /// <summary>
        /// Settings screen.
        /// </summary>
        Settings,

        /// <summary>
        /// The background preview screen.
        /// </summary>
        BackgroundPreview,

        /// <summary>
        /// The meditation screen.
        /// </summary>
        Meditation,

        /// <summary>
        /// The help screen.
        /// </summary>
        Help
    }
}
