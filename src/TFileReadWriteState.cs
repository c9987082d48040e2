namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// States the reading and writing process of persisting data to the isolated
    /// storage file.
    /// </summary>
    internal enum TFileReadWriteState
    {
        /// <summary>
        /// We are in no particular state right now.
        /// </summary>
        None = 0,

        /// <summary>
        /// We are currently reading persistent data.
        /// </summary>
        Reading,

        /// <summary>
        /// We are currently writing persistent data.
        /// </summary>
        Writing,
    }
}
