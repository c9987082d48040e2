namespace SolviZa.ZucchiniTablet
{
	using System;
	using System.Collections.Generic;

	using Microsoft.Xna.Framework;

	using SolviZa.ZucchiniCore;

	class CSoundManager : IDisposable
	{
		List<ISound> ActiveSoundEffects = new List<ISound>();

		ITone ActiveTone;

		enum TMusicState
		{
			Off,
			PlayingSingleLayer,
			PlayingBothLayers,
		}

		/// <summary>
		/// Two instances of the same track: layer 1 starts 2000 ms after layer 0.
		/// </summary>
		ISound[] MusicLayers = new ISound[2];
		TMusicState MusicState;
		TMusic MusicType;
		double MusicLayerTimeMs;

		CResumeManager ResumeManager;
		TMusic ResumeMusic;

		// public methods

		public CSoundManager(CResumeManager resumeManager_)
		{
			ResumeManager = resumeManager_;

			ResumeManager.Suspend += ResumeManager_Suspend;
			ResumeManager.FirstResumeFrame += ResumeManager_FirstResumeFrame;
		}

		public void Dispose()
		{
			// disconnect events

			if (ResumeManager != null)
			{
				ResumeManager.Suspend -= ResumeManager_Suspend;
				ResumeManager.FirstResumeFrame -= ResumeManager_FirstResumeFrame;

				ResumeManager = null;
			}

			// shut down and dispose all active sound effects

			Utilities.DisposeList(ActiveSoundEffects);

			// dispose the active tone

			Utilities.SafeDispose(ref ActiveTone);

			// halt and dispose music

			for (int i = 0; i < MusicLayers.Length; i++)
				Utilities.SafeDispose(ref MusicLayers[i]);
		}

		public void Update(GameTime gameTime)
		{
			// update all active sound effects

			List<ISound> deadList = new List<ISound>();

			foreach (ISound sound in ActiveSoundEffects)
			{
				sound.Update(gameTime);

				if (!sound.IsPlaying())
					deadList.Add(sound);
			}

			// dispose and remove on all sounds that are dead

			foreach (ISound sound in deadList)
			{
				sound.Dispose();
				ActiveSoundEffects.Remove(sound);
			}

			// update music

			foreach (ISound layer in this.MusicLayers)
			{
				if (layer != null)
					layer.Update(gameTime);
			}

			if (MusicState == TMusicState.PlayingSingleLayer)
			{
				// find out if we need to start the next layer

				MusicLayerTimeMs += gameTime.ElapsedGameTime.TotalMilliseconds;
				// After 2000 ms of single-layer play the second layer starts once; state then
				// moves to both layers so this runs only once per PlayMusic.
				if (MusicLayerTimeMs >= GeneralConstants.MusicLayerStaggerMs)
				{
					// time to start the next layer

					StartMusicLayer(MusicType, 1);
					MusicState = TMusicState.PlayingBothLayers;
				}
			}

			// update tone

			if (ActiveTone != null)
			{
				ActiveTone.Update(gameTime);
				if (!ActiveTone.IsPlaying())
					Utilities.SafeDispose(ref ActiveTone);
			}
		}

		public void StopAllSounds()
		{
			StopSoundEffects();
			StopTone();
			StopMusic();
		}

		public void PlaySoundEffect(TSoundEffect soundEffect)
		{
			// create an the sound

			ISound sound = Globals.Platform.CreateSoundEffect(soundEffect);

			// play it

			sound.Play();

			// add it to our list

			ActiveSoundEffects.Add(sound);
		}

		public void StopSoundEffects()
		{
			Utilities.DisposeList(ActiveSoundEffects);
		}

		public void PlayTone(TToneGroup toneGroup, int index)
		{
			// halt any currently playing tone

			StopTone();

			// Any active tone is stopped even when the request is Off or index 0, which therefore
			// means silence.
			if (toneGroup == TToneGroup.Off || index == 0)
				return;

			// create and play

			this.ActiveTone = Globals.Platform.CreateTone(toneGroup, index);

			this.ActiveTone.Play();
		}

		public void StopTone()
		{
			Utilities.SafeDispose(ref this.ActiveTone);
		}

		public bool CheckTonePlaying(TToneGroup toneGroup, int index)
		{
			if (ActiveTone == null)
				return false;

			if (!ActiveTone.CompareTone(toneGroup, index))
				return false;

			return this.ActiveTone.IsPlaying();
		}

		public void PlayMusic(TMusic music)
		{
			// halt any currently playing music

			StopMusic();

			if (music == TMusic.Silence)
				return;

			MusicType = music;
			MusicState = TMusicState.PlayingSingleLayer;
			MusicLayerTimeMs = 0;

			// start the requested music

			StartMusicLayer(music, 0);

			// other layers will be started dynamically after a 2000ms delay
		}

		public void StopMusic()
		{
			for (int i = 0; i < MusicLayers.Length; i++)
				Utilities.SafeDispose(ref MusicLayers[i]);

			// Clearing MusicType makes a suspend taken while silent resume to Silence.
			MusicType = TMusic.Silence;
			MusicState = TMusicState.Off;
		}

		void StartMusicLayer(TMusic music, int layerIndex)
		{
			// create

			ISound sound = Globals.Platform.CreateMusic(music);
			// Layers loop until StopMusic or Dispose disposes them.
			sound.SetLooping(true);

			// play

			sound.Play();

			// store

			MusicLayers[layerIndex] = sound;
		}

		void ResumeManager_Suspend(CResumeManager caller)
		{
			// save and stop music

			ResumeMusic = MusicType;
			StopMusic();
		}

		void ResumeManager_FirstResumeFrame(CResumeManager caller)
		{
			// Resumes with a fresh start, not at the position reached before the suspend; Silence
			// plays nothing.
			PlayMusic(ResumeMusic);
		}
	}
}
