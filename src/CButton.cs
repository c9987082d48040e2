/*
 * Draws a touch button as two sprites at one position: a normal one and a highlight one. At most
 * one of them is shown at a time. A CTouchEventArea drives the highlight: a press shows it, and
 * moving out or a click restores the normal sprite. A click then plays the click sound unless
 * PlayClickSound is off, and raises Clicked. Making the button invisible hides both sprites and
 * disables the touch area, so it cannot be pressed while hidden.
 */
using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
	internal class CButton : IDisposable
	{
		#region Protected members

		protected CSprite NormalSprite;
		protected CSprite HighlightSprite;
		protected CTouchEventArea ButtonEvents;

		#endregion

		#region Private members

		private bool Highlighted;

		#endregion

		#region Public members

		public virtual bool Visible
		{
			get
			{
				return _Visible;
			}
			set
			{
				// Setting the current value again does nothing, so touch enabling and sprites are
				// refreshed only on a real change.
				if (Visible == value)
					return;

				_Visible = value;
				ButtonEvents.Enabled = value;
				RefreshHighlight();
			}
		}
		/// <summary>
		/// Starts true, so a new button is shown and touchable until a caller hides it.
		/// </summary>
		private bool _Visible = true;

		public BasicEvent Clicked;

		/// <summary>
		/// When false, the button stays silent on click. Callers that play their own sound, or
		/// none, set it.
		/// </summary>
		public bool PlayClickSound = true;

		#endregion

		public CButton(TTexture normalTexture, TTexture highlightTexture,
			Vector2 position, int zLayer)
		{
			// Touch bounds match the normal texture's pixel size at the given position. Use the
			// other constructor for a different hit area.
			Texture2D sampleTexture = Globals.TextureManager[normalTexture];
			Rectangle bounds = new Rectangle((int)position.X, (int)position.Y,
				sampleTexture.Width, sampleTexture.Height);

			Init(normalTexture, highlightTexture, position, zLayer, bounds);
		}

		public CButton(TTexture normalTexture, TTexture highlightTexture,
			Vector2 position, int zLayer, Rectangle bounds)
		{
			Init(normalTexture, highlightTexture, position, zLayer, bounds);
		}

		private void Init(TTexture normalTexture, TTexture highlightTexture,
			Vector2 position, int zLayer, Rectangle bounds)
		{
			NormalSprite = new CSprite(normalTexture, position, zLayer);
			HighlightSprite = new CSprite(highlightTexture, position, zLayer);
			// Starts in the normal state. Only RefreshHighlight changes these flags after this.
			HighlightSprite.Visible = false;

			ButtonEvents = new CTouchEventArea(bounds);
			RigEvents(true);
		}

		public virtual void Dispose()
		{
			RigEvents(false);
			Utilities.SafeDispose(ref NormalSprite);
			Utilities.SafeDispose(ref HighlightSprite);
		}

		private void RigEvents(bool add)
		{
			if (add)
			{
				ButtonEvents.Pressed += ButtonEvent_Pressed;
				ButtonEvents.MovedOut += ButtonEvent_MovedOut;
				ButtonEvents.Clicked += ButtonEvent_Clicked;
			}
			else
			{
				ButtonEvents.Pressed -= ButtonEvent_Pressed;
				ButtonEvents.MovedOut -= ButtonEvent_MovedOut;
				ButtonEvents.Clicked -= ButtonEvent_Clicked;
			}
		}

		private void RefreshHighlight()
		{
			// Hidden overrides highlight: when not visible, both sprites are off whatever
			// Highlighted holds.
			NormalSprite.Visible = Visible && !Highlighted;
			HighlightSprite.Visible = Visible && Highlighted;
		}

		private void ButtonEvent_Pressed(object caller)
		{
			Highlighted = true;
			RefreshHighlight();
		}

		private void ButtonEvent_MovedOut(object caller)
		{
			Highlighted = false;
			RefreshHighlight();
		}

		private void ButtonEvent_Clicked(object caller)
		{
			// The highlight is cleared before Clicked is raised, so a handler that hides or moves
			// the button sees it in its normal state.
			Highlighted = false;
			RefreshHighlight();

			if (PlayClickSound)
				Globals.SoundManager.PlaySoundEffect(TSoundEffect.Click);

			if (Clicked != null)
				Clicked(this);
		}
	}
}
