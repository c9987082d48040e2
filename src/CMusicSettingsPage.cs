/*
 * A settings page with two music controls, one in prep style and one in meditation style, whose
 * selections are loaded from and saved to the global settings file.
 */
namespace SolviZa.ZucchiniTablet
{
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	class CMusicSettingsPage : ISettingsPage
	{
		CMusicControl PrepMusicControl;
		CMusicControl MeditationMusicControl;

		// public methods

		public CMusicSettingsPage(Vector2 basePosition, int zBase)
		{
			// create

			PrepMusicControl = new CMusicControl(basePosition, zBase, true);
			// Both controls get the same basePosition; each style applies its own offsets inside
			// CMusicControl.
			MeditationMusicControl = new CMusicControl(basePosition, zBase, false);

			// configure

			RefreshFromSettings();
		}

		public void Dispose()
		{
			Utilities.SafeDispose(ref PrepMusicControl);
			Utilities.SafeDispose(ref MeditationMusicControl);
		}

		public void SetVisible(bool visible)
		{
			PrepMusicControl.Visible = visible;
			MeditationMusicControl.Visible = visible;

			// Hiding also stops music, because the controls' Visible setter only stops the tone.
			if (!visible)
				Globals.SoundManager.StopMusic();
		}

		public bool CheckSettingsChanged()
		{
			CSettingsFile settings = Globals.SettingsFile;
			// Reports a change if either selection differs from its saved value.
			return (settings.PrepMusic != PrepMusicControl.SelectedMusic) ||
				(settings.MeditationMusic != MeditationMusicControl.SelectedMusic);
		}

		public void SaveToSettings()
		{
			CSettingsFile settings = Globals.SettingsFile;

			settings.PrepMusic = PrepMusicControl.SelectedMusic;
			settings.MeditationMusic = MeditationMusicControl.SelectedMusic;
		}

		public void RefreshFromSettings()
		{
			CSettingsFile settings = Globals.SettingsFile;

			PrepMusicControl.SelectedMusic = settings.PrepMusic;
			MeditationMusicControl.SelectedMusic = settings.MeditationMusic;
		}
	}
}
