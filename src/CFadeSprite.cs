/*
 * Shows a sprite at full opacity for VisibleMs milliseconds, then fades it linearly to transparent
 * over FadeMs and leaves it hidden. The caller drives it by calling Update every frame with the
 * game time. Show restarts the cycle from full opacity, and Hide jumps straight to invisible. A
 * new instance starts in Visible with a zero timer, so its countdown begins without a Show call.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    class CFadeSprite : IDisposable
    {
        enum TState
        {
            Invisible,
            Visible,
            FadingOut,
        }

        readonly int FadeMs;
        readonly int VisibleMs;

        /// <summary>
        /// Time spent in the current state. It is reset to zero by Show and on entering FadingOut,
        /// so each phase measures from its own start.
        /// </summary>
        TimeSpan StateTime;

        CSprite Sprite;
        TState State = TState.Visible;
        
        public CFadeSprite(TTexture texture, Vector2 position, int zLayer, int fadeMs_, int visibleMs_)
        {
            FadeMs = fadeMs_;
            VisibleMs = visibleMs_;
            Sprite = new CSprite(texture, position, zLayer);
        }

        public void Dispose()
        {
            Utilities.SafeDispose(ref Sprite);
        }
        
        public void Hide()
        {
            Sprite.Opacity = 0.0f;
            State = TState.Invisible;
        }

        public void Show()
        {
            Sprite.Opacity = 1.0f;
            State = TState.Visible;
            StateTime = TimeSpan.Zero;
        }

        public void Update(GameTime gameTime)
        {
            // Time builds up in every state, including Invisible, where it is not read until Show
            // resets it.
            StateTime += gameTime.ElapsedGameTime;

            switch (State)
            {
                case TState.Visible:
                    if (StateTime.TotalMilliseconds < VisibleMs)
                    {
                        // not ready to fade yet
                        break;
                    }

                    // Example: with VisibleMs 2000, the first Update at or past 2000 ms switches
                    // to FadingOut with a fresh timer. The fade itself starts on the next Update.
                    StateTime = TimeSpan.Zero;
                    State = TState.FadingOut;
                    break;

                case TState.FadingOut:
                    bool stillFading = UpdateFade(1.0f, 0.0f);

                    if (stillFading == false)
                    {
                        State = TState.Invisible;
                        // UpdateFade has already set opacity 0 on this frame. Hide repeats that
                        // and sets the state.
                        Hide();
                    }
                    break;

                case TState.Invisible:
                    // do nothing
                    break;

                default:
                    throw new System.Exception("Unexpected fade state " + State.ToString());
            }
        }

        /// <summary>
        /// returns true if still fading
        /// </summary>
        bool UpdateFade(float startOpacity, float endOpacity)
        {
            // Example: with a FadeMs of 500, 250 ms elapsed gives 0.5, so opacity 0.5 when fading 1
            // to 0.
            double normalizedStateTime = StateTime.TotalMilliseconds / FadeMs;

            // Clamping keeps a frame that overshoots FadeMs from extrapolating past endOpacity.
            if (normalizedStateTime > 1.0f)
            {
                normalizedStateTime = 1.0f;
            }

            float opacity = MathHelper.Lerp(startOpacity, endOpacity, (float)normalizedStateTime);
            Sprite.Opacity = opacity;

            // False once the full FadeMs has passed, so the final frame lands exactly at
            // endOpacity.
            return normalizedStateTime < 1.0f;
        }
    }
}
