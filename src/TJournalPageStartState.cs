namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// The state where the journal page screen should be activated.
    /// </summary>
    internal enum TJournalPageStartState
    {
        /// <summary>
        /// Normal, or the active state to edit or compose a journal entry.
        /// </summary>
        Active = 0,

        /// <summary>
        /// Mailer state which is shown immediately when the journal page is enacted.
        /// </summary>
        Email,

        /// <summary>
        /// The delete overlay state, which is shown immedately after the journal
        /// page is enacted.
        /// </summary>
        Delete
    }
}
