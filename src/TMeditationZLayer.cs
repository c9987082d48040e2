namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Where in the Z axis (graphics layer) various game objects are rendered
    /// in Meditation screen.
    /// </summary>
    internal enum TMeditationZLayer
    {
        /// <summary>
        /// Updating info at meditation time such as number of times played is included
        /// here.
        /// </summary>
        TimerInfo = 1,

        /// <summary>
        /// The start of a range of z layer values that make up controls for
        /// updating info at meditation time.
        /// </summary>
        TimerInfoUi_Begin = ((int)TZLayer.Ui_Begin) + 1,

        /// <summary>
        /// The end of a range of z layer values that make up controls for
        /// updating info at meditation time.
        /// </summary>
        TimerInfoUi_End = ((int)TZLayer.Ui_Begin) + 11,

        /// <summary>
        /// Things that back the timer digits and its controls are rendered
        /// here.
        /// </summary>
        TimerBacking = ((int)TZLayer.Ui_Begin) + 12,

        /// <summary>
        /// The start of a range of z layer values that make up the timer digits
        /// and its controls.
        /// </summary>
        TimerUi_Begin = ((int)TZLayer.Ui_Begin) + 13,

        /// <summary>
        /// The end of a range of z layer values that make up the timer digits
        /// and its controls.
        /// </summary>
        TimerUi_End = ((int)TZLayer.Ui_Begin) + 23,

        /// <summary>
        /// The restore button is displayed when in meditation mode.
        /// </summary>
        RestoreButton = ((int)TZLayer.Ui_Begin) + 103,
    }
}
