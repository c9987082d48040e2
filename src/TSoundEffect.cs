namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Identifies the short sound effects that can be played.
    /// </summary>
    public enum TSoundEffect
    {
        /// <summary>
        /// Button click.
        /// </summary>
        Click = 0
    }
}
