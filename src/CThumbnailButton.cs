/*
 * Draws one background thumbnail, stretched to the fixed thumbnail size, with a selection overlay
 * drawn one layer above it. Except for index -1, it also has a zoom button in the bottom-right
 * corner. A tap on the thumbnail area raises Clicked and plays the click sound. A tap on the zoom
 * button raises PreviewRequest silently. RefreshVisible is the one place that shows or hides all
 * the parts and enables the touch area, and both Visible and Selected go through it.
 */
using Microsoft.Xna.Framework;
using System;
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework.Graphics;

namespace SolviZa.ZucchiniTablet
{
	internal class CThumbnailButton : IDisposable
	{
		#region Private members

		private CSprite Thumbnail;
		private CSprite SelectedOverlay;
		private CButton ZoomButton;
		private CTouchEventArea ThumbnailEventArea;

		private bool _Selected;

		#endregion

		#region Public members

		public BasicEvent Clicked;
		public BasicEvent PreviewRequest;

		public bool Selected
		{
			get { return _Selected; }
			set
			{
				_Selected = value;
				// Reapplies the current visibility so the overlay follows the new selection
				// without showing a hidden thumbnail.
				RefreshVisible(Visible);
			}
		}

		public bool Visible
		{
			// Visibility is read back from the thumbnail sprite rather than kept in a separate
			// field.
			get { return Thumbnail.Visible; }
			set { RefreshVisible(value); }
		}

		#endregion

		public CThumbnailButton(int thumbnailIndex, Vector2 position, int zBase)
		{
			TTexture thumbnailTexture = BackgroundHelper.GetThumbnailTexture(thumbnailIndex);
			Thumbnail = new CSprite(thumbnailTexture, position, zBase);
			Thumbnail.Width = BackgroundSettingsConstants.ThumbnailWidth;
			Thumbnail.Height = BackgroundSettingsConstants.ThumbnailHeight;

			SelectedOverlay = new CSprite(TTexture.Settings_ThumbnailSelectedOverlay, position, zBase + 1);
			SelectedOverlay.Visible = Selected;

			if (thumbnailIndex != -1)
			{
				Texture2D zoomTexture = Globals.TextureManager[TTexture.Settings_ZoomPlus1];
				// Right- and bottom-aligns the zoom button inside the thumbnail. For example, a
				// thumbnail at x 100 and 120 wide with a 30-pixel zoom texture puts the button at
				// x 190.
				float zoomX = position.X + Thumbnail.Width - zoomTexture.Width;
				float zoomY = position.Y + Thumbnail.Height - zoomTexture.Height;
				Vector2 zoomPos = new Vector2(zoomX, zoomY);
				ZoomButton = new CButton(TTexture.Settings_ZoomPlus1, TTexture.Settings_ZoomPlus2, zoomPos, zBase + 2);
				// The zoom button stays silent; only thumbnail taps play the click sound.
				ZoomButton.PlayClickSound = false;
			}

			// The hit area uses the forced thumbnail size, not the texture's own pixel size.
			Rectangle eventArea = new Rectangle(
				(int)Thumbnail.Position.X, (int)Thumbnail.Position.Y,
				Thumbnail.Width, Thumbnail.Height);
			ThumbnailEventArea = new CTouchEventArea(eventArea);

			RigEvents(true);
		}

		public void Dispose()
		{
			RigEvents(false);

			Utilities.SafeDispose(ref Thumbnail);
			Utilities.SafeDispose(ref SelectedOverlay);
			Utilities.SafeDispose(ref ZoomButton);
		}

		private void RigEvents(bool add)
		{
			if (add)
			{
				ThumbnailEventArea.Clicked += Thumbnail_Clicked;

				// Index -1 thumbnails have no zoom button, so both hooking and unhooking guard
				// against null.
				if (ZoomButton != null)
					ZoomButton.Clicked += ZoomButton_Clicked;
			}
			else
			{
				ThumbnailEventArea.Clicked -= Thumbnail_Clicked;

				if (ZoomButton != null)
					ZoomButton.Clicked -= ZoomButton_Clicked;
			}
		}

		private void RefreshVisible(bool visible)
		{
			Thumbnail.Visible = visible;
			ThumbnailEventArea.Enabled = visible;
			SelectedOverlay.Visible = visible && Selected;
			if (ZoomButton != null)
				ZoomButton.Visible = visible;
		}

		private void Thumbnail_Clicked(object caller)
		{
			// Clicked is raised before the sound plays, so the owner's selection change happens
			// first.
			if (Clicked != null)
				Clicked(this);

			Globals.SoundManager.PlaySoundEffect(TSoundEffect.Click);
		}

		private void ZoomButton_Clicked(object caller)
		{
			if (PreviewRequest != null)
				PreviewRequest(this);
		}
	}
}
