namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Some of the documentation pages available in Help screen.
    /// </summary>
    internal enum THelpDocPage
    {
        /// <summary>
        /// Unknown help document page.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Main documentation page for how to use app.
        /// </summary>
        HowToUse1,

        /// <summary>
        /// Second documentation page for how to use app.
        /// </summary>
        HowToUse2,

        /// <summary>
        /// Documentation page for True Meditation.
        /// </summary>
        TrueMeditation,

        /// <summary>
        /// Documentation page for an FAQ.
        /// </summary>
        Faq1,

        /// <summary>
        /// Documentation page for another FAQ.
        /// </summary>
        Faq2,
    }
}
