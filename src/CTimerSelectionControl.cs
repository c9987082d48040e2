/*
 * Shows the active timer as a title sprite, with left and right arrows that step the active timer
 * index stored in the global settings file. Stepping updates the title, stops the shared
 * meditation timer and raises TimerChanged. The arrows appear only while the control is visible
 * and the timer is stopped. Update re-checks this each frame, so the arrows hide as soon as the
 * timer runs.
 */
namespace SolviZa.ZucchiniTablet
{
	using System;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;

	class CTimerSelectionControl : IDisposable
	{
		CMeditationTimer Timer;

		CSprite Title;

		CMovableButton LeftButton;
		CMovableButton RightButton;

		public BasicEvent TimerChanged;

		public bool Visible
		{
			get { return Title.Visible; }
			set { RefreshVisible(value); }
		}

		// public methods

		public CTimerSelectionControl(Vector2 basePosition, int zBase, CMeditationTimer timer_)
		{
			Timer = timer_;

			// create controls

			Vector2 position = basePosition + MeditationConstants.TitleOffset;
			// The title starts at Timer1 and is corrected by RefreshTitle once all parts exist.
			Title = new CSprite(TTexture.General_Timer1, position, zBase);

			position = basePosition + MeditationConstants.LeftButtonOffset;
			LeftButton = new CMovableButton(TTexture.General_Left1, TTexture.General_Left2, position, zBase);

			position = basePosition + MeditationConstants.RightButtonOffset;
			RightButton = new CMovableButton(TTexture.General_Right1, TTexture.General_Right2, position, zBase);

			RefreshTitle();

			RigEvents(true);
		}

		public void Dispose()
		{
			RigEvents(false);

			Utilities.SafeDispose(ref Title);

			Utilities.SafeDispose(ref LeftButton);
			Utilities.SafeDispose(ref RightButton);
		}

		public void RigEvents(bool add)
		{
			if (add)
			{
				LeftButton.Clicked += new BasicEvent(LeftButton_Clicked);
				RightButton.Clicked += new BasicEvent(RightButton_Clicked);
			}
			else
			{
				LeftButton.Clicked -= new BasicEvent(LeftButton_Clicked);
				RightButton.Clicked -= new BasicEvent(RightButton_Clicked);
			}
		}

		public void Update(GameTime gameTime)
		{
			LeftButton.Visible = Title.Visible && Timer.Stopped;
			RightButton.Visible = LeftButton.Visible;
		}

		public void RefreshPosition(Vector2 boxPosition)
		{
			// Uses the same offsets as the constructor, so the parts follow the box when it moves.
			Title.Position = boxPosition + MeditationConstants.TitleOffset;
			LeftButton.Position = boxPosition + MeditationConstants.LeftButtonOffset;
			RightButton.Position = boxPosition + MeditationConstants.RightButtonOffset;
		}

		// private methods

		void RefreshVisible(bool visible)
		{
			Title.Visible = visible;
			LeftButton.Visible = visible && Timer.Stopped;
			RightButton.Visible = LeftButton.Visible;
		}

		public void RefreshTitle()
		{
			// Only indices 0 to 2 have title textures; any other stored index throws.
			switch (Globals.SettingsFile.ActiveTimerIndex)
			{
				case 0: Title.Texture = TTexture.General_Timer1; break;
				case 1: Title.Texture = TTexture.General_Timer2; break;
				case 2: Title.Texture = TTexture.General_Timer3; break;
				default: throw new Exception("Unexpected timer index: " + Globals.SettingsFile.ActiveTimerIndex);
			}
		}

		void ChangeTimer(int newIndex)
		{
			// set flags

			Globals.SettingsFile.ActiveTimerIndex = newIndex;

			// The index must be written before RefreshTitle, which reads it back from settings.
			RefreshTitle();

			// Switching timers discards the current run by stopping the timer.
			Timer.Stop(false);

			if (TimerChanged != null)
				TimerChanged.Invoke(this);
		}

		void LeftButton_Clicked(object sender)
		{
			// Clicks at either end are ignored, so the index stays between 0 and TimerCount - 1.
			if (Globals.SettingsFile.ActiveTimerIndex == 0)
				return;

			ChangeTimer(Globals.SettingsFile.ActiveTimerIndex - 1);
		}

		void RightButton_Clicked(object sender)
		{
			if (Globals.SettingsFile.ActiveTimerIndex == GeneralConstants.TimerCount - 1)
				return;

			ChangeTimer(Globals.SettingsFile.ActiveTimerIndex + 1);
		}
	}
}
