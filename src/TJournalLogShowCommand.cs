namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// The recipe for how to display the journal log when it is activated.
    /// </summary>
    internal enum TJournalLogShowCommand
    {
        /// <summary>
        /// Show the journal log normally.  Do not auto-scroll to first entry.
        /// </summary>
        Normal = 0,

        /// <summary>
        /// Show the journal log, auto-scroll to first entry of log (most recent entry).
        /// </summary>
        ShowAddedEntry,

        /// <summary>
        /// Show the journal log but if there are no entries do not display empty text.
        /// </summary>
        DontShowEmptyPage,
    }
}
