/*
 * A button whose sprites can be moved, and which takes input only while it is visible and resting
 * exactly where it was created. Both the Position and Visible setters recompute
 * ButtonEvents.Enabled, so dragging it away from StartingPosition disables clicks until it is set
 * back.
 */
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
    class CMovableButton : CButton
    {
        public Vector2 Position
        {
            get
            {
                return NormalSprite.Position;
            }
            set
            {
                NormalSprite.Position = value;
                HighlightSprite.Position = value;

                RefreshEnabled();
            }
        }
        readonly Vector2 StartingPosition;
  
        public override bool Visible
        {
            get
            {
                return base.Visible;
            }
            set
            {
                base.Visible = value;
                RefreshEnabled();
            }
        }

        public CMovableButton(TTexture normalTexture, TTexture highlightTexture, Vector2 startingPosition_, int zLayer) : base(normalTexture, highlightTexture, startingPosition_, zLayer)
        {
            StartingPosition = startingPosition_;
        }

        void RefreshEnabled()
        {
            // Exact vector equality: a position just 0.1 away from StartingPosition still leaves
            // the button disabled.
            ButtonEvents.Enabled = Visible && (Position == StartingPosition);
        }
    }
}
