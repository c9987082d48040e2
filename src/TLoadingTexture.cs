namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Texture constants for loading screen.
    /// </summary>
    internal enum TLoadingTexture
    {
        /// <summary>
        /// Unknown and not supported currently.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// 424 Sunset background image.
        /// </summary>
        Backgrounds_Bg14,

        /// <summary>
        /// General loading image.
        /// </summary>
        General_Loading,
    }
}
