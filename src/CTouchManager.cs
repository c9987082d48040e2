/*
 * Polls the touch panel once per Update. For each touch point it raises Pressed, Moved or Released
 * with the point's id and position. Positions are converted from screen pixels to the game's
 * virtual resolution through ResolutionHelper's inverted scale matrix. Handlers are plain delegate
 * fields, and a null one is skipped.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input.Touch;

namespace SolviZa.ZucchiniTablet
{
    class CTouchManager
    {
        public TouchEvent Pressed;
        public TouchEvent Moved;
        public TouchEvent Released;

        public void Update(GameTime gameTime)
        {
            TouchCollection touchState = TouchPanel.GetState();
            foreach (TouchLocation touchLocation in touchState)
            {
                // Turns device pixels into the coordinates the UI is laid out in, so hit tests
                // match what is drawn.
                Vector2 scaledPos = Vector2.Transform(touchLocation.Position, Globals.ResolutionHelper.InvertedScaleMatrix);

                switch (touchLocation.State)
                {
                    case TouchLocationState.Pressed:
                        if (Pressed != null)
                        {
                            Pressed(touchLocation.Id, scaledPos);
                        }
                        break;
                    case TouchLocationState.Moved:
                        if (Moved != null)
                        {
                            Moved(touchLocation.Id, scaledPos);
                        }
                        break;
                    case TouchLocationState.Released:
                        if (Released != null)
                        {
                            Released(touchLocation.Id, scaledPos);
                        }
                        break;
                    // Any other state, such as TouchLocationState.Invalid, throws instead of being
                    // ignored.
                    default:
                        throw new Exception("Unexpected touch state: " + touchLocation.State.ToString());
                }
            }
        }

    }
}
