/*
 * Pairs a button with a mask button one layer above it, shown only while this button is visible
 * but disabled; setting Visible or Enabled recomputes both.
 */
namespace SolviZa.ZucchiniTablet
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	class CDisableMaskButton : CButton
	{
		CButton DisableMaskButton;

		bool _Enabled = true;
		public bool Enabled
		{
			get { return _Enabled; }
			set
			{
				_Enabled = value;
				RefreshEnabled();
			}
		}

		public override bool Visible
		{
			get { return base.Visible; }
			set
			{
				base.Visible = value;
				RefreshEnabled();
			}
		}

		public CDisableMaskButton(TTexture normalTexture, TTexture highlightTexture, TTexture maskTexture,
			TTexture maskHighlightTexture, Vector2 position, int zLayer)
			: base(normalTexture, highlightTexture, position, zLayer)
		{
			// zLayer + 1 draws the mask over the base button at the same position.
			DisableMaskButton = new CButton(maskTexture, maskHighlightTexture, position, zLayer + 1);

			RefreshEnabled();
		}

		public override void Dispose()
		{
			Utilities.SafeDispose(ref DisableMaskButton);
			base.Dispose();
		}

		void RefreshEnabled()
		{
			DisableMaskButton.Visible = Visible && !Enabled;
			// Input is accepted only when the button is both visible and enabled.
			ButtonEvents.Enabled = Visible && Enabled;
		}
	}
}
