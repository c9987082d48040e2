namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Identifies the tone group sample that can be loaded, played and stopped.
    /// </summary>
    public enum TToneGroup
    {
        /// <summary>
        /// No tones are playable.
        /// </summary>
        Off = 0,

        /// <summary>
        /// Kesu Gong.
        /// </summary>
        KesuGong = 1,

        /// <summary>
        /// Large tingsha.
        /// </summary>
        LargeTingsha = 2,

        /// <summary>
        /// Metal bowl.
        /// </summary>
        MetalBowl = 3,

        /// <summary>
        /// Small bowl.
        /// </summary>
        SmallBowl = 4,

        /// <summary>
        /// Small tingsha.
        /// </summary>
        SmallTingsha = 5,

        /// <summary>
        /// Wood fish.
        /// </summary>
        WoodenFish = 6
    }
}
