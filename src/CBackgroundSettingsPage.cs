/*
 * Runs the background picker: a grid of thumbnail buttons, laid out row by row, whose selection is
 * held in SelectedIndex until SaveToSettings writes it to the settings file. The constructor
 * builds the grid, hooks each button's Clicked and PreviewRequest, then loads the stored index so
 * the matching button starts selected. Clicks only move the selection between buttons. The zoom
 * button of a thumbnail raises a preview event that is passed on through RequestBackgroundPreview
 * with the matching background texture. The last button stands for index -1.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.Linq;
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
	internal class CBackgroundSettingsPage : ISettingsPage, INavigable, IDisposable
	{
		#region Private members

		private List<CThumbnailButton> ThumbnailButtons;
		/// <summary>
		/// Pending choice, in settings terms: a button's list position, or -1 for the last button.
		/// It can differ from the stored value until SaveToSettings runs.
		/// </summary>
		private int SelectedIndex;

		#endregion

		public BackgroundPreviewEvent RequestBackgroundPreview;

		public CBackgroundSettingsPage(Vector2 basePosition, int zBase)
		{
			ThumbnailButtons = new List<CThumbnailButton>(16);

			Vector2 gridCorner = basePosition + BackgroundSettingsConstants.GridOffset;
			for (int y = 0; y < BackgroundSettingsConstants.GridRowCount; y++)
			{
				// Each cell starts at its index times (size + margin). For example, with width 100
				// and margin 10, column 2 starts 220 px right of gridCorner.
				int py = y * BackgroundSettingsConstants.ThumbnailHeight;
				py += y * BackgroundSettingsConstants.GridYMargin;
				for (int x = 0; x < BackgroundSettingsConstants.GridColumnCount; x++)
				{
					int px = x * BackgroundSettingsConstants.ThumbnailWidth;
					px += x * BackgroundSettingsConstants.GridXMargin;

					Vector2 pos = gridCorner + new Vector2(px, py);
					// Row-major index. The cell whose index reaches 15 gets -1 instead, so it is
					// built with the -1 thumbnail and no zoom button.
					int thumbnailIndex = (y * BackgroundSettingsConstants.GridColumnCount) + x;
					if (thumbnailIndex == 15)
						thumbnailIndex = -1;
					CThumbnailButton thumbnail = new CThumbnailButton(thumbnailIndex, pos, zBase);
					ThumbnailButtons.Add(thumbnail);
				}
			}

			RigEvents(true);
			// Must come after the buttons exist, because it indexes ThumbnailButtons and calls
			// Last().
			RefreshFromSettings();
		}

		public void Dispose()
		{
			// Handlers are unhooked before the buttons are disposed.
			RigEvents(false);
			Utilities.DisposeList(ThumbnailButtons);
		}

		private void RigEvents(bool add)
		{
			if (add)
			{
				foreach (CThumbnailButton button in ThumbnailButtons)
				{
					button.Clicked += Thumbnail_Clicked;
					button.PreviewRequest += Thumbnail_PreviewRequest;
				}
			}
			else
			{
				foreach (CThumbnailButton button in ThumbnailButtons)
				{
					button.Clicked -= Thumbnail_Clicked;
					button.PreviewRequest -= Thumbnail_PreviewRequest;
				}
			}
		}

		public void SetVisible(bool visible)
		{
			foreach (CThumbnailButton button in ThumbnailButtons)
				button.Visible = visible;
		}

		public bool CheckSettingsChanged()
		{
			// True while a click has moved the selection away from the stored value and it has not
			// yet been saved.
			return SelectedIndex != Globals.SettingsFile.BackgroundIndex;
		}

		public void SaveToSettings()
		{
			Globals.SettingsFile.BackgroundIndex = SelectedIndex;
		}

		public void RefreshFromSettings()
		{
			int i = Globals.SettingsFile.BackgroundIndex;
			SelectedIndex = i;

			// Buttons other than the last are selected when their list position equals the stored
			// index. The last one is selected only for -1, so it never matches a non-negative
			// index.
			for (int j = 0; j < ThumbnailButtons.Count-1; j++)
				ThumbnailButtons[j].Selected = j == i;
			ThumbnailButtons.Last().Selected = SelectedIndex == -1;
		}

		private void Thumbnail_Clicked(object sender)
		{
			int clickedIndex = ThumbnailButtons.IndexOf((CThumbnailButton)sender);
			// Maps the last button to -1 and the current selection back to a list position. For
			// example, with 16 buttons and SelectedIndex -1, clicking button 3 gives actualIndex 3
			// and oldIndex 15. Button 15 is deselected, button 3 is selected, and SelectedIndex
			// becomes 3.
			int actualIndex = clickedIndex == ThumbnailButtons.Count-1 ? -1 : clickedIndex;
			int oldIndex = SelectedIndex == -1 ? ThumbnailButtons.Count - 1 : SelectedIndex;

			// Clicking the already selected thumbnail leaves everything unchanged.
			if (actualIndex == SelectedIndex)
				return;

			ThumbnailButtons[oldIndex].Selected = false;
			ThumbnailButtons[clickedIndex].Selected = true;
			SelectedIndex = actualIndex;
		}

		private void Thumbnail_PreviewRequest(object sender)
		{
			// Uses the raw list position, with no -1 mapping. Buttons built with index -1 have no
			// zoom button, so they never raise this event.
			int index = ThumbnailButtons.IndexOf((CThumbnailButton)sender);
			TTexture bgTexture = BackgroundHelper.GetBackgroundTexture(index);
			if (RequestBackgroundPreview != null)
				RequestBackgroundPreview(this, bgTexture);
		}
	}
}
