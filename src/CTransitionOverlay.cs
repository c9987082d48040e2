using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;
using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// A helper class that displays a sprite over the entire screen. It fades in to cover one screen, then fades out to reveal the next.
    /// </summary>
    internal class CTransitionOverlay : IDisposable
    {
        /// <summary>
        /// Hidden leads to Obscuring on Begin, then to Revealing when fully opaque, then back to
        /// Hidden.
        /// </summary>
        enum TState
        {
            Hidden,
            Obscuring,
            Revealing
        }

        private CSprite Overlay;
        private double TotalTransitionMs;
        private TState State;

        /// <summary>
        /// Event which is called when the screen is fully obscured, as this is what most screens want to use for their timing
        /// </summary>
        public BasicEvent Obscured;

        /// <summary>
        /// True if the overlay is animating, false if it is not visible
        /// </summary>
        public bool Animating
        {
            get { return State != TState.Hidden; }
        }
        
        /// <summary>
        /// Creates a new transition overlay. There should really only need to be one of these for the entire game.
        /// </summary>
        public CTransitionOverlay()
        {
            // The TransitionOverlay layer keeps the overlay above ordinary screen drawables so it can
            // cover them.
            Overlay = new CSprite(TTexture.Backgrounds_Bg00, Vector2.Zero, (int)TZLayer.TransitionOverlay);
            Overlay.Opacity = 0.0f;
        }

        /// <summary>
        /// Cleans up the overlay
        /// </summary>
        public void Dispose()
        {
            Utilities.SafeDispose(ref Overlay);
        }

        /// <summary>
        /// Starts showing the overlay with the given texture. The overlay will fade in to obscure the entire screen, then fade away.
        /// </summary>
        /// <param name="texture">Texture to use for the overlay</param>
        public void Begin(TTexture texture)
        {
            Overlay.Texture = texture;
            State = TState.Obscuring;
            // Restarting mid-transition resets the clock, so Begin during Revealing fades back in
            // from the current state's timer, not from the current opacity.
            TotalTransitionMs = 0;
        }

        /// <summary>
        /// Updates the overlay to fade in or fade away over time
        /// </summary>
        /// <param name="gameTime">The game time - used for timing only, for many other Draw() methods, this parameter is ignored</param>
        public void Update(GameTime gameTime)
        {
            switch(State)
            {
                case TState.Hidden:
                    return;
                case TState.Obscuring:
                    TotalTransitionMs += gameTime.ElapsedGameTime.TotalMilliseconds;
                    // 500 ms per phase, e.g. 250 ms elapsed gives opacity 0.5; a full transition
                    // takes about one second.
                    double opacity = TotalTransitionMs / GeneralConstants.TransitionMs;
                    if(opacity >= 1.0)
                    {
                        //we're done with this phase
                        TotalTransitionMs = 0;
                        opacity = 1.0;
                        State = TState.Revealing;
                        if(Obscured != null)
                        {
                            // Fired after State is already Revealing, so a handler that calls
                            // Begin restarts cleanly into Obscuring.
                            Obscured(this);
                        }
                    }

                    Overlay.Opacity = (float)opacity;
                    break;
                case TState.Revealing:
                    TotalTransitionMs += gameTime.ElapsedGameTime.TotalMilliseconds;
                    opacity = 1.0 - (TotalTransitionMs / GeneralConstants.TransitionMs);
                    if(opacity <= 0.0)
                    {
                        //we're done with this phase
                        opacity = 0.0;
                        State = TState.Hidden;
                    }

                    Overlay.Opacity = (float)opacity;
                    break;
                default:
                    throw new Exception("Unexpected Transition Overlay state: " + State.ToString());
            }
        }
    } // class
}
