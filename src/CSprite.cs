/*
 * Draws a texture stretched into a Width by Height rectangle at Position, shifted by Alignment and
 * tinted by Tint scaled by Opacity. Setting Texture looks the texture up in Globals.TextureManager
 * and resets Width and Height to its native size, so a custom size has to be set after the
 * texture. The position, size, alignment and texture setters mark Dirty, which makes Draw rebuild
 * the destination rectangle.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
    class CSprite : CDrawableBase
    {
        /// <summary>
        /// Destination rectangle kept from the last rebuild in Draw.
        /// </summary>
        Rectangle DrawRect;

        public const float MinOpacity = 0.0f;
        public const float MaxOpacity = 1.0f;

        // caller interface

        /// <summary>
        ///  Setting this to false will result in no drawing
        /// </summary>
        public bool Visible = true;

        TTexture TextureEnum;
        Texture2D TextureObj;
        public TTexture Texture
        {
            get
            {
                return TextureEnum;
            }
            set
            {
                // Assigning the current texture again returns early, so a custom Width and Height
                // survive it.
                if (value == TextureEnum)
                {
                    return;
                }

                TextureEnum = value;
                TextureObj = Globals.TextureManager[TextureEnum];
                Dirty = true;
                ResetScale();
            }
        }

        Vector2 _Position;
        public Vector2 Position
        {
            get
            {
                return _Position;
            }
            set
            {
                _Position = value;
                Dirty = true;
            }
        }

        TImageAlignment _Alignment;
        public TImageAlignment Alignment
        {
            get
            {
                return _Alignment;
            }
            set
            {
                _Alignment = value;
                Dirty = true;
            }
        }

        int _Width;
        public int Width
        {
            get
            {
                return _Width;
            }
            set
            {
                _Width = value; 
                Dirty = true;
            }

        }
        int _Height;
        public int Height
        {
            get
            {
                return _Height;
            }
            set
            {
                _Height = value;
                Dirty = true;
            }
        }

        bool Dirty = true;
        /// <summary>
        /// Cached as Tint times Opacity. Color * float scales all four channels, so White at
        /// opacity 0.5 has every channel about halved. SpriteBatch's default premultiplied blending
        /// then draws that half transparent.
        /// </summary>
        Color DrawColor = Color.White;

        Color _Tint = Color.White;
        public Color Tint
        {
            get
            {
                return _Tint;
            }
            set
            {
                _Tint = value;
                DrawColor = Tint * Opacity;
            }
        }

        float _Opacity = 1.0f;
        public float Opacity
        {
            get
            {
                return _Opacity;
            }
            set
            {
                // Clamped to 0..1, for example 1.3 becomes 1 and -0.2 becomes 0. Both the stored
                // value and DrawColor use the clamped value.
                _Opacity = MathHelper.Clamp(value, MinOpacity, MaxOpacity);
                DrawColor = Tint * Opacity;
            }
        }
        
        public CSprite(TTexture texture_, Vector2 position_, int zLayer_) : base(zLayer_)
        {
            // The texture is set before the position, and its setter gives Width and Height their
            // native values.
            Texture = texture_;
            Position = position_;
        }

        public void ResetScale()
        {
            Width = TextureObj.Width;
            Height = TextureObj.Height;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (Visible == false)
            {
                return;
            }
            if (Dirty)
            {
                Vector2 size = new Vector2(Width, Height);
                // The alignment offset comes from the base class's CalculateDrawPosition, the same
                // helper CTextSprite uses.
                Vector2 position = CalculateDrawPosition(Position, size, Alignment);
                DrawRect = new Rectangle((int)position.X, (int)position.Y, Width, Height);
            }
            spriteBatch.Draw(TextureObj, DrawRect, null, DrawColor);
        }
    }
}
