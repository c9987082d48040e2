namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Wav sound proper constant enumeration.
    /// </summary>
    internal enum TWavSound
    {
        /// <value>
        /// Unknown or not supported sound.
        /// </value>
        Unknown = 0,

        /// <value>
        /// Button down click.
        /// </value>
        SoundEffects_Click = 96,
    }
}
