using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Data accessed/stored to a file, for which to load.
    /// </summary>
    internal enum TFileData
    {
        /// <summary>
        /// Data for a single journal entry--as is typically found in journal log
        /// screen.
        /// </summary>
        JournalEntry = 5000,

        /// <summary>
        /// Persistent data about our timer settings.
        /// </summary>
        TimerSettings = 5001,

        /// <summary>
        /// Persistent data about our tone settings.
        /// </summary>
        ToneSettings = 5002,
    }
}
