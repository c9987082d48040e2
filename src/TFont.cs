namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Algorithmically generated fonts for text rendering.
    /// </summary>
    internal enum TFont
    {
        /// <summary>
        /// Unknown is zero, so a default-initialised value means no font was chosen; the rest grow
        /// in size.
        /// </summary>
        Unknown = 0,
        Small,
        Medium,
        Large,
        Huge
    }
}
