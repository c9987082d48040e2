using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Current Z Layers assigned to elements being rendered on the journal page.
    /// Larger values appear above smaller values.
    /// </summary>
    internal enum TJournalPageZLayer
    {
        /// <summary>
        /// The pre-rendered page itself, with the page background as its background.
        /// The ze layer that comprises the app.
        /// </summary>
        Page = ((int)TZLayer.Ui_Begin) + 0,

        /// <summary>
        /// Various overlay elements (such as the alert taht discard is about to occur)
        /// are rendered on this ze layer.
        /// </summary>
        Overlay,

        /// <summary>
        /// Action buttons are rendered on this layer, so the buttons still work when
        /// an overlay is being rendered.
        /// </summary>
        Ui
    }
}
