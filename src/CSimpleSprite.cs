/*
 * Draws one preloaded XNA texture at a settable position, skipping the draw while Visible is
 * false.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
    /// <summary>
    /// Just a singular, simple texture
    /// </summary>
    class CSimpleSprite : CDrawableBase
    {
        private readonly Texture2D XnaTexture;

        public Vector2 Position;
        public bool Visible = true;

        public CSimpleSprite(Texture2D xnaTexture_, Vector2 position_, int zLayer_) : base(zLayer_)
        {
            XnaTexture = xnaTexture_;
            Position = position_;            
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            if (!Visible)
            {
                return;
            }

            // Color.White leaves the texture's own colours untinted.
            spriteBatch.Draw(XnaTexture, Position, Color.White);
        }

    }
}
