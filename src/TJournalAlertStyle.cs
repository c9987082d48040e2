namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// States different ways icon can alert user when time is available for
    /// recording reflections to journal.
    /// </summary>
    internal enum TJournalAlertStyle
    {
        /// <summary>
        /// No alerts are available.
        /// </summary>
        Off = 0,

        /// <summary>
        /// An alert is available on every timer interval.
        /// </summary>
        EveryInterval,

        /// <summary>
        /// An alert is only available at the end of the timer.
        /// </summary>
        EndOnly,
    }
}
