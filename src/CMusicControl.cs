/*
 * Each instance adds itself to a shared static list on construction and removes itself on Dispose.
 * Pressing Play or changing the selection on any control therefore stops music on all of them
 * first. Play and Stop share one position, and the Playing flag decides which of the two is
 * visible.
 */
namespace SolviZa.ZucchiniTablet
{
	using System;
	using System.Collections.Generic;

	using Microsoft.Xna.Framework;

	/// <summary>Represents the complete group of buttons for selecting and auditioning background music for a 
	/// meditation or preparation screen.</summary>
	class CMusicControl : IDisposable
	{
		/// <summary>
		/// This is the initial capacity only; entries are added in the constructor and removed in
		/// Dispose.
		/// </summary>
		static List<CMusicControl> AllMusicControls = new List<CMusicControl>(2);

		CTextSprite Text;

		CUpDownButton MusicButton;
		CButton PlayButton;
		CButton StopButton;

		bool Playing;

		public bool Visible
		{
			get { return Text.Visible; }
			set
			{
				// Hiding while playing calls StopTone rather than StopMusic, and clears Playing so
				// Play shows again next time.
				if (Playing && !value)
				{
					Globals.SoundManager.StopTone();
					Playing = false;
				}

				Text.Visible = value;
				MusicButton.Visible = value;
				PlayButton.Visible = value && !Playing;
				StopButton.Visible = value && Playing;
			}
		}

		public TMusic SelectedMusic
		{
			// The up/down index is cast straight to TMusic, so the MusicTexts entries must follow
			// the enum order.
			get { return (TMusic)MusicButton.SelectedIndex; }
			set { MusicButton.SelectedIndex = (int)value; }
		}

		// public methods

		public CMusicControl(Vector2 basePos, int zBase, bool prepStyle)
		{
			string text;

			Vector2 textPos, musicButtonPos, playButtonPos;

			if (prepStyle)
			{
				text = MusicSettingsConstants.PrepText;

				textPos = basePos + MusicSettingsConstants.PrepTextOffset;
				musicButtonPos = basePos + MusicSettingsConstants.PrepMusicButtonOffset;
				playButtonPos = basePos + MusicSettingsConstants.PrepPlayButtonOffset;
			}
			else
			{
				text = MusicSettingsConstants.MeditationText;

				textPos = basePos + MusicSettingsConstants.MeditationTextOffset;
				musicButtonPos = basePos + MusicSettingsConstants.MeditationMusicButtonOffset;
				playButtonPos = basePos + MusicSettingsConstants.MeditationPlayButtonOffset;
			}

			Text = new CTextSprite(TFont.Large, text, textPos, zBase);

			MusicButton = new CUpDownButton(TUpDownButtonStyle.Wide, MusicSettingsConstants.MusicTexts, true,
				musicButtonPos, zBase);

			PlayButton = new CButton(TTexture.Settings_Play1, TTexture.Settings_Play2, playButtonPos, zBase);
			// Stop sits on top of Play at the same position, and only one of them is visible at a
			// time.
			StopButton = new CButton(TTexture.Settings_Stop1, TTexture.Settings_Stop2, playButtonPos, zBase);

			RigEvents(true);

			AllMusicControls.Add(this);
		}

		public void Dispose()
		{
			AllMusicControls.Remove(this);

			RigEvents(false);

			Utilities.SafeDispose(ref Text);

			Utilities.SafeDispose(ref MusicButton);

			Utilities.SafeDispose(ref PlayButton);
			Utilities.SafeDispose(ref StopButton);
		}

		// private methods

		void RigEvents(bool add)
		{
			if (add)
			{
				PlayButton.Clicked += new BasicEvent(PlayButton_Clicked);
				StopButton.Clicked += new BasicEvent(StopButton_Clicked);

				MusicButton.Changed += MusicButton_Changed;
			}
			else
			{
				PlayButton.Clicked -= new BasicEvent(PlayButton_Clicked);
				StopButton.Clicked -= new BasicEvent(StopButton_Clicked);

				MusicButton.Changed -= MusicButton_Changed;
			}
		}

		void PlayButton_Clicked(object caller)
		{
			// Stopping every control first resets all their Playing flags, so choosing Silence
			// leaves every control stopped.
			StopAll();

			if (SelectedMusic == TMusic.Silence)
				return;

			Globals.SoundManager.PlayMusic(SelectedMusic);

			SetPlaying(true);
		}

		void StopButton_Clicked(object caller)
		{
			StopMusic();
		}

		void MusicButton_Changed(object caller)
		{
			StopAll();
		}

		void SetPlaying(bool newValue)
		{
			Playing = newValue;
			// Assigning Visible to itself re-runs the setter, which swaps Play and Stop for the
			// new Playing value.
			Visible = Visible;
		}

		void StopAll()
		{
			foreach (CMusicControl control in AllMusicControls)
				control.StopMusic();
		}

		public void StopMusic()
		{
			SetPlaying(false);

			Globals.SoundManager.StopMusic();
		}
	}
}
