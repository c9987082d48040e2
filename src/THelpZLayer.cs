namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// ZLayer constants for the items of the Help screen.
    /// </summary>
    internal enum THelpZLayer
    {
        /// <summary>
        /// Backdrop typically contains solid color and background images that appear
        /// behind other image renderings.
        /// </summary>
        Backdrop = ((int)TZLayer.Ui_Begin) + 0,

        /// <summary>
        /// Z Layer for doc pages that appear on top of the backdrop.
        /// </summary>
        DocPage = ((int)TZLayer.Ui_Begin) + 1,

        /// <summary>
        /// Z Layer for visible ui elements, such as buttons and sliders.
        /// </summary>
        Ui = ((int)TZLayer.Ui_Begin) + 2,
    }
}
