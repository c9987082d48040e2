namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Current Z Layers assigned to elements being rendered on the journal log screen.
    /// Larger values appear above smaller values.
    /// </summary>
    internal enum TJournalLogZLayer
    {
        /// <summary>
        /// Backdrop typically contains solid color and background images that appear
        /// behind other image renderings.
        /// </summary>
        Backdrop = ((int)TZLayer.Ui_Begin) + 0,

        /// <summary>
        /// The general UI such as the scrollable panel of all entries is rendered on this layer.
        /// </summary>
        GeneralUi,

        /// <summary>
        /// Z Layer for the buttons.  Buttons (click and touch) occur on this layer.
        /// </summary>
        ButtonUi,
    }
}
