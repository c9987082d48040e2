/*
 * Draws a solid rectangle in one color by stretching a one-texel texture over a screen rectangle,
 * tinted by Color. The Position, Width and Height setters only set Dirty, and Draw rebuilds
 * DrawRect from them lazily. The texture is created in the constructor, its data is rewritten
 * whenever ResumeManager raises Resume, and Dispose unhooks that handler before releasing the
 * texture.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// This class is very similar to CSprite, but it doesn't need to update the source Rectangle every time Draw() is called. Not really fast enough to be a problem for CSprite, but it's worth streamlining this thing.
    /// </summary>
    internal class CRectangleDrawable : CDrawableBase
    {
        private Vector2 _Position;
        public Vector2 Position
        {
            get { return _Position; }
            set
            {
                if(value == _Position)
                {
                    return;
                }
                _Position = value;
                Dirty = true;
            }
        }

        private int _Width;
        public int Width
        {
            get { return _Width; }
            set
            {
                if(value == _Width)
                {
                    return;
                }
                _Width = value;
                Dirty = true;
            }
        }

        private int _Height;
        public int Height
        {
            get { return _Height; }
            set
            {
                if(value == _Height)
                {
                    return;
                }
                _Height = value;
                Dirty = true;
            }
        }

        public Color Color;
        private Rectangle DrawRect;
        /// <summary>
        /// Starts true, so the first Draw builds DrawRect even when a setter returned early, for
        /// example when Position is Vector2.Zero.
        /// </summary>
        private bool Dirty = true;
        private Texture2D Texture;

        public CRectangleDrawable(int zLayer_, Vector2 position_, int width_, int height_, Color color_) : base(zLayer_)
        {
            Position = position_;
            Width = width_;
            Height = height_;
            Color = color_;

            // SpriteBatch stretches this 1x1 texture over DrawRect, and Color tints it.
            Texture = new Texture2D(Globals.DrawManager.GraphicsDevice, 1, 1, false, SurfaceFormat.Color);
            FillTexture();

            Globals.ResumeManager.Resume += ResumeManager_Resume;
        }

        public override void Dispose()
        {
            // The Resume handler is removed before Texture is disposed, so FillTexture is not
            // called on a disposed texture; base.Dispose then removes this drawable from the
            // DrawManager.
            Globals.ResumeManager.Resume -= ResumeManager_Resume;

            Utilities.SafeDispose(ref Texture);

            base.Dispose();
        }

        override public void Draw(SpriteBatch spriteBatch)
        {
            if(Dirty)
            {
                // The casts truncate: Position (10.7, 4.2) with size 50x20 gives a rectangle at
                // (10, 4) that is 50 wide and 20 high.
                DrawRect = new Rectangle((int)Position.X, (int)Position.Y, Width, Height);
                Dirty = false;
            }

            spriteBatch.Draw(Texture, DrawRect, null, Color);
        }

        void ResumeManager_Resume(CResumeManager sender)
        {
            FillTexture();
        }

        void FillTexture()
        {
            uint[] textureData = {0xFFFFFFFF};
            // The element count is Width * Height = 1, which matches the one-element array.
            Texture.SetData(textureData, 0, Texture.Width * Texture.Height);
        }
    } // class
}
