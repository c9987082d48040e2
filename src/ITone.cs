using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Provides for initializing, playing, trigger new sound bytes
    /// and stopping singing bowls.
    /// </summary>
    public interface ITone : ISound
    {
        /// <summary>
        /// Returns true if the current tone group and count match the given parameters.
        /// </summary>
        bool CompareTone(TToneGroup toneGroup, int count);
    }
}
