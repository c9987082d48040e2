/*
 * Lets a button fade: Opacity sets both sprites alike, and touch input stays on only while the
 * button is visible and at least half opaque. For example, a visible button at opacity 0.3 draws
 * but ignores taps.
 */
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
	internal class CFadableButton : CButton
	{
		public float Opacity
		{
			// Reads the normal sprite only; the setter keeps both sprites equal.
			get { return NormalSprite.Opacity; }
			set
			{
				NormalSprite.Opacity = value;
				HighlightSprite.Opacity = value;
				RefreshEnabled();
			}
		}

		public override bool Visible
		{
			get
			{
				return base.Visible;
			}
			set
			{
				// The base setter enables the touch area from visibility alone. RefreshEnabled
				// then reapplies the opacity rule. It runs even when the base setter returned
				// early because the value was unchanged.
				base.Visible = value;
				RefreshEnabled();
			}
		}

		public CFadableButton(TTexture normalTexture,
			TTexture highlightTexture, Vector2 position_, int zLayer)
			: base(normalTexture, highlightTexture, position_, zLayer)
		{

		}

		private void RefreshEnabled()
		{
			ButtonEvents.Enabled = Visible && Opacity >= 0.5f;
		}
	}
}
