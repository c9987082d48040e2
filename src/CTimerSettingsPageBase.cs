/*
 * Base for the three timer settings pages. The page index, 0 to 2, picks the title texture and
 * which stored timer record the page edits. The constructor builds a title, a header, and two time
 * controls placed relative to the header, then loads their values from the settings. Edits live
 * only in the controls until SaveToSettings copies them back into the record. The change checks
 * compare the controls against that stored record.
 */
using SolviZa.ZucchiniCore;
using Microsoft.Xna.Framework;
using System;

namespace SolviZa.ZucchiniTablet
{
	internal abstract class CTimerSettingsPageBase : INavigable, IDisposable
	{
		#region Protected members

		/// <summary>
		/// Passed to GetTimerSettings on every load, save and compare, so each page always works on
		/// its own record.
		/// </summary>
		protected readonly int PageIndex;

		protected CTimeControl MeditationTime;

		#endregion

		#region Private members

		private CSprite TitleSprite;
		private CSprite HeaderUnderlay;
		private CTimeControl PreparationTime;

		#endregion

		public CTimerSettingsPageBase(int pageIndex_, Vector2 basePosition)
		{
			PageIndex = pageIndex_;

			TTexture titleTexture;
			switch (PageIndex)
			{
				case 0: titleTexture = TTexture.General_Timer1; break;
				case 1: titleTexture = TTexture.General_Timer2; break;
				case 2: titleTexture = TTexture.General_Timer3; break;
				// An index outside 0 to 2 throws before any sprite is created.
				default: throw new Exception("Unexpected timer page index: " + PageIndex);
			}
			
			Vector2 textPosition = basePosition + TimerSettingsConstants.TitleOffset;
			TitleSprite = new CSprite(titleTexture, textPosition, (int)TTimerSettingsZLayer.Base);

			Vector2 headerPosition = basePosition + TimerSettingsConstants.HeaderOffset;
			HeaderUnderlay = new CSprite(TTexture.Settings_TimersHeader, headerPosition, (int)TTimerSettingsZLayer.Base);

			// Both controls are offset from the header's position, so moving the header moves them
			// with it.
			Vector2 prepTimePosition = HeaderUnderlay.Position + TimerSettingsConstants.PreparationTimeOffset;
			PreparationTime = new CTimeControl(prepTimePosition, true);

			Vector2 meditationTimePosition = HeaderUnderlay.Position + TimerSettingsConstants.MeditationTimeOffset;
			MeditationTime = new CTimeControl(meditationTimePosition, false);

			// This is a virtual call from the base constructor. An override runs before the
			// subclass constructor body, so fields that the subclass sets there are still unset at
			// that point.
			RefreshFromSettings();
		}

		public virtual void Dispose()
		{
			Utilities.SafeDispose(ref HeaderUnderlay);
			Utilities.SafeDispose(ref TitleSprite);
			Utilities.SafeDispose(ref PreparationTime);
			Utilities.SafeDispose(ref MeditationTime);
		}

		public virtual void SetVisible(bool visible)
		{
			TitleSprite.Visible = visible;
			HeaderUnderlay.Visible = visible;
			PreparationTime.Visible = visible;
			MeditationTime.Visible = visible;
		}

		public virtual void RefreshFromSettings()
		{
			CTimerSettingsFileData file = Globals.SettingsFile.GetTimerSettings(PageIndex);
			PreparationTime.Time = file.PreparationSeconds;
			MeditationTime.Time = file.MeditationMinutes;
		}

		public virtual void SaveToSettings()
		{
			CTimerSettingsFileData file = Globals.SettingsFile.GetTimerSettings(PageIndex);
			file.PreparationSeconds = PreparationTime.Time;
			file.MeditationMinutes = MeditationTime.Time;
		}

		/// <summary>
		/// By default, only the two times count as changes. Subclasses can add more fields here
		/// while CheckEssentialSettingsChanged still covers just the two times.
		/// </summary>
		public virtual bool CheckSettingsChanged()
		{
			return CheckEssentialSettingsChanged();
		}

		public virtual bool CheckEssentialSettingsChanged()
		{
			CTimerSettingsFileData file = Globals.SettingsFile.GetTimerSettings(PageIndex);
			return file.PreparationSeconds != PreparationTime.Time
				|| file.MeditationMinutes != MeditationTime.Time;
		}

		/// <summary>
		/// No-op by default. Subclasses override it for per-frame work.
		/// </summary>
		public virtual void Update(GameTime gameTime)
		{
			
		}
	}
}
