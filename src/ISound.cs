using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Provides for initializing, playing and stopping a sound.
    /// </summary>
    public interface ISound : IDisposable
    {
        /// <summary>
        /// Returns true if the sound is actively playing.
        /// </summary>
        bool IsPlaying();

        /// <summary>
        /// If the sound is set to loop, plays an infinite loop of the sound,
        /// otherwise it plays the sound once.
        /// </summary>
        void Play();

        /// <summary>
        /// Stops any playing of this tone, including the next playing of a sounding loop.
        /// </summary>
        void Stop();

        /// <summary>
        /// Update must be called each game cycle to facilitate accurate playing.
        /// </summary>
        /// <param name="gameTime">the XNA game time object.</param>
        void Update(GameTime gameTime);

        /// <summary>
        /// Sets the soud to loop continuously or play once.
        /// </summary>
        /// <param name="looping">true to sound looping, otherwise false.</param>
        void SetLooping(bool looping);
    }
}
