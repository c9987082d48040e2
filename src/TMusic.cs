namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Identifies the background music that can be loaded, played and stopped.
    /// </summary>
    public enum TMusic
    {
        /// <summary>
        /// No music is playable.
        /// </summary>
        Silence = 0,

        /// <summary>
        /// Bubbling brook.
        /// </summary>
        BubblingBrook = 1,

        /// <summary>
        /// Paint pots.
        /// </summary>
        PaintPots = 2,

        /// <summary>
        /// Soft rain.
        /// </summary>
        SoftRain = 3,

        /// <summary>
        /// Rainy day.
        /// </summary>
        RainyDay = 4,

        /// <summary>
        /// Winter wind.
        /// </summary>
        WinterWind = 5,

        /// <summary>
        /// Ocean rain.
        /// </summary>
        OceanRain = 6
    }
}
