namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Style characters for help doc navigation.
    /// </summary>
    internal enum THelpDocNavigationStyle
    {
        /// <summary>
        /// No navigation is possible for this page.
        /// </summary>
        None = 0,

        /// <summary>
        /// Navigation is possible only to a previous page of this document.
        /// </summary>
        Previous,

        /// <summary>
        /// Navigation is possible to a later page of this document.
        /// </summary>
        Next,
    }
}
