namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Current Z Layers assigned to elements being rendered on the settings screen.
    /// Larger values appear above smaller values.
    /// </summary>
    internal enum TSettingsZLayer
    {
        /// <summary>
        /// Backdrop typically contains solid color and background images that appear
        /// behind other image renderings.
        /// </summary>
        Backdrop = ((int)TZLayer.Ui_Begin) + 0,

        /// <summary>
        /// UI buttons and controls appear here.
        /// </summary>
        UiBase,
    }
}
