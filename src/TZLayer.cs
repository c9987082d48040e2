namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Existing Z Layers for Zucchini layer rendering system.  Greater Z Layer
    /// values appear above smaller Z Layer values.
    /// </summary>
    internal enum TZLayer
    {
        /// <summary>
        /// Backdrop typically contains solid color and background images that appear
        /// behind other image renderings.
        /// </summary>
        Background = 0,

        /// <summary>
        /// The start of Ui specific Z Layers for each screen, reusable anywhere.
        /// </summary>
        Ui_Begin = 1,

        /// <summary>
        /// The end of Ui specific Z Layers for each screen, reusable anywhere.
        /// </summary>
        Ui_End = 101,

        /// <summary>
        /// Transition overlay drawn above most everything else to dim other screens
        /// where necessary.
        /// </summary>
        TransitionOverlay = 102,

        /// <summary>
        /// Start of the navigation tab animation.
        /// </summary>
        Navigation_Begin = 103,

        /// <summary>
        /// End of the navigation tab animation.
        /// </summary>
        Navigation_End = 113,

        /// <summary>
        /// This font is superimposed as an alert over top everything rendered.
        /// </summary>
        BackNotice = 114
    }
}
