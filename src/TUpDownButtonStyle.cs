namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Up down buttons come in several styles determined by what image standard
    /// they should be rendered in and how they change the value of their counters.
    /// </summary>
    internal enum TUpDownButtonStyle
    {
        /// <summary>
        /// Fat down and up buttons.  The value field is contained between
        /// the two buttons.
        /// </summary>
        Thin = 0,

        /// <summary>
        /// Wide left and right buttons.  The value field is contained between
        /// the two buttons.
        /// </summary>
        Wide,

        /// <summary>
        /// Time left and right buttons.  The value field follows the buttons.
        /// </summary>
        TimeLeft,

        /// <summary>
        /// Time right and left buttons.  The value field is positioned before
        /// the buttons.
        /// </summary>
        TimeRight
    }
}
