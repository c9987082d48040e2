using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Handle common drawable ZLayer coordination
    /// </summary>
    internal abstract class CDrawableBase : IDisposable
    {
        private int _ZLayer;

        /// <summary>
        /// Layering on the screen - lower numbers go first. Set this value to change the drawing order in real time.
        /// </summary>
        public int ZLayer
        {
            get { return _ZLayer; }
            set
            {
                // Skipping equal values avoids needless remove and re-add in the draw manager.
                if(value == _ZLayer)
                {
                    return;
                }

                _ZLayer = value;
                // Removal and re-add are needed so the manager can reinsert the drawable under its
                // new layer order.
                Globals.DrawManager.RemoveDrawable(this);
                Globals.DrawManager.AddDrawable(this);
            }
        }

        /// <summary>
        /// Creates the drawable and adds it to the central DrawManager
        /// </summary>
        /// <param name="zLayer_"></param>
        public CDrawableBase(int zLayer_)
        {
            _ZLayer = zLayer_;
            // Registering in the constructor means every drawable must be disposed to leave the
            // draw list.
            Globals.DrawManager.AddDrawable(this);
        }

        /// <summary>
        /// Removes the drawable from the central DrawManager. Derived classes must also call this method when deriving.
        /// </summary>
        public virtual void Dispose()
        {
            Globals.DrawManager.RemoveDrawable(this);
        }

        /// <summary>
        /// Check for null or dispose before calling, but this is always called right before Draw() is called
        /// </summary>
        /// <param name="spriteBatch"></param>
        abstract public void Draw(SpriteBatch spriteBatch);

        /// <summary>
        /// Call this to get which point in the image should be used as the base point for drawing things in the correct place.
        /// Position is the point on the screen where the image should appear. Size is the size of the image (half size if it's
        /// being drawn smaller). Alignment tells where inside the image the position point resides.
        /// Returns the point in the image where the drawing call starts.
        /// </summary>
        /// <param name="position"></param>
        /// <param name="size"></param>
        /// <param name="alignment"></param>
        /// <returns></returns>
        protected static Vector2 CalculateDrawPosition(Vector2 position, Vector2 size, TImageAlignment alignment)
        {
            switch(alignment)
            {
                case TImageAlignment.BottomLeft:
                    // E.g. BottomLeft at (100,200) with size (40,30) draws from (100,170).
                    return new Vector2(position.X, position.Y - size.Y);
                case TImageAlignment.BottomCenter:
                    return new Vector2(position.X - size.X/2.0f, position.Y - size.Y);
                case TImageAlignment.BottomRight:
                    return new Vector2(position.X - size.X, position.Y - size.Y);
                case TImageAlignment.MiddleLeft:
                    return new Vector2(position.X, position.Y - size.Y/2.0f);
                case TImageAlignment.Center:
                    return new Vector2(position.X - size.X/2.0f, position.Y - size.Y/2.0f);
                case TImageAlignment.MiddleRight:
                    return new Vector2(position.X - size.X, position.Y - size.Y/2.0f);
                case TImageAlignment.TopLeft:
                    return position;
                case TImageAlignment.TopCenter:
                    return new Vector2(position.X - size.X/2.0f, position.Y);
                case TImageAlignment.TopRight:
                    return new Vector2(position.X - size.X, position.Y);
                default:
                    throw new Exception("Unexpected image alignment:" + alignment.ToString());
            }
        }
    } // class
}
