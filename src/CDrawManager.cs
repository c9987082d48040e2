/*
 * Keeps a list of drawables sorted by ascending ZLayer and renders them every frame. AddDrawable
 * inserts each new item at its sorted place. Draw clears the screen to black and draws the whole
 * list in one sprite batch scaled by the resolution helper's matrix, so higher layers end up on
 * top.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
    class CDrawManager
    {
        SpriteBatch SpriteBatch;
        CResolutionHelper ResolutionHelper;

        public readonly GraphicsDevice GraphicsDevice;

        public bool FirstFrame { get { return _FirstFrame; } }

        bool _FirstFrame;

        List<CDrawableBase> Drawables = new List<CDrawableBase>();

        public CDrawManager(GraphicsDevice graphicsDevice_, CResolutionHelper resolutionHelper_)
        {
            GraphicsDevice = graphicsDevice_;
            SpriteBatch = new SpriteBatch(GraphicsDevice);
            ResolutionHelper = resolutionHelper_;
        }

        public void Draw()
        {
            // FirstFrame becomes true on the first Draw call and stays true after that.
            if (!FirstFrame)
                _FirstFrame = true;

            GraphicsDevice.Clear(Color.Black);

            // Immediate mode draws each sprite as it is submitted, so list order alone decides
            // what overlaps what.
            SpriteBatch.Begin(SpriteSortMode.Immediate, null, null, null, null, null,
                ResolutionHelper.ScaleMatrix);

            foreach (CDrawableBase drawable in Drawables)
            {
                drawable.Draw(SpriteBatch);
            }

            SpriteBatch.End();
        }

        public void AddDrawable(CDrawableBase newDrawable)
        {
            // Inserts before the first item with a strictly greater layer, so equal layers keep
            // the order they were added in. For example, adding a 2 to layers 1,2,2,3 places it at
            // index 3, just before the 3.
            for (int i = 0; i < Drawables.Count; i++)
            {
                if (Drawables[i].ZLayer > newDrawable.ZLayer)
                {
                    Drawables.Insert(i, newDrawable);
                    return;
                }
            }
            Drawables.Add(newDrawable);
        }

        public void RemoveDrawable(CDrawableBase deadDrawable)
        {
            Drawables.Remove(deadDrawable);
        }
    }
}
