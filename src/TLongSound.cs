namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Looping sound proper constant enumeration.
    /// </summary>
    internal enum TLongSound
    {
        /// <value>
        /// Unknown or not supported sound.
        /// </value>
        Unknown = 0,

        /// <value>
        /// Kesu Gong tone at beat 1.
        /// </value>
        Tones_KesuGong1,

        /// <value>
        /// Kesu Gong tone at beat 2.
        /// </value>
        Tones_KesuGong2,

        /// <value>
        /// Kesu Gong tone at beat 3.
        /// </value>
        Tones_KesuGong3,

        /// <value>
        /// Large Tingsha tone at beat 1.
        /// </value>
        Tones_LargeTingsha1,

        /// <value>
        /// Large Tingsha tone at beat 2.
        /// </value>
        Tones_LargeTingsha2,

        /// <value>
        /// Large Tingsha tone at beat 3.
        /// </value>
        Tones_LargeTingsha3,

        /// <value>
        /// Metal Bowl tone at beat 1.
        /// </value>
        Tones_MetalBowl1,

        /// <value>
        /// Metal Bowl tone at beat 2.
        /// </value>
        Tones_MetalBowl2,

        /// <value>
        /// Metal Bowl tone at beat 3.
        /// </value>
        Tones_MetalBowl3,

        /// <value>
        /// Small Bowl tone at beat 1.
        /// </value>
        Tones_SmallBowl1,

        /// <value>
        /// Small Bowl tone at beat 2.
        /// </value>
        Tones_SmallBowl2,

        /// <value>
        /// Small Bowl tone at beat 3.
        /// </value>
        Tones_SmallBowl3,

        /// <value>
        /// Small Tingsha tone at beat 1.
        /// </value>
        Tones_SmallTingsha1,

        /// <value>
        /// Small Tingsha tone at beat 2.
        /// </value>
        Tones_SmallTingsha2,

        /// <value>
        /// Small Tingsha tone at beat 3.
        /// </value>
        Tones_SmallTingsha3,

        /// <value>
        /// Wooden Fish tone at beat 1.
        /// </value>
        Tones_WoodenFish1,

        /// <value>
        /// Wooden Fish tone at beat 2.
        /// </value>
        Tones_WoodenFish2,

        /// <value>
        /// Wooden fish tone at beat 3.
        /// </value>
        Tones_WoodenFish3,

        /// <value>
        /// Bubbling brook music.
        /// </value>
        Music_BubblingBrook,

        /// <value>
        /// Ocean rain music.
        /// </value>
        Music_OceanRain,

        /// <value>
        /// Paint pots music.
        /// </value>
        Music_PaintPots,

        /// <value>
        /// Rainy day music.
        /// </value>
        Music_RainyDay,

        /// <value>
        /// Soft rain music.
        /// </value>
        Music_SoftRain,

        /// <value>
        /// Winter wind music.
        /// </value>
        Music_WinterWind,
    }
}
