using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Special commands that can be passed to Journal Page screen when it is
    /// activated.
    /// </summary>
    internal struct TJournalPageShowCommands
    {
        /// <summary>
        /// Index in app-local Journal Log that holds data requested for editing
        /// or zero if a new entry is requested.
        /// </summary>
        public int JournalEntryIndex;

        /// <summary>
        /// The state that we should start Journal Page in.
        /// </summary>
        public TJournalPageStartState StartState;

        /// <summary>
        /// The amount in minutes that we should leave the journal page with
        /// upon a save or a discard event.  This should represent the time
        /// that was being meditated on, but the user opened the journal page
        /// up instead.
        /// </summary>
        public int MeditationMinutes;
    }
}
