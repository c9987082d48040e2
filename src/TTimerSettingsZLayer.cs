namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Current Z Layers assigned to elements being rendered on the timer settings screen.
    /// Larger values appear above smaller values.
    /// </summary>
    internal enum TTimerSettingsZLayer
    {
        /// <summary>
        /// Objects in the base rendering layer, UI controls appear here.
        /// </summary>
        Base = ((int)TSettingsZLayer.UiBase) + 0,
    }
}
