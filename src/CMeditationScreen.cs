/*
 * Runs the meditation screen: each frame it advances the timer, then the timer box, then the
 * journal alert. When the timer raises its journal alert, the elapsed meditation time is stored
 * and the alert is shown. Accepting the alert opens the journal page with that time in whole
 * minutes. Leaving the screen pauses the timer and stops any tone.
 */
namespace SolviZa.ZucchiniTablet
{
	using System;

	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Graphics;
	using Microsoft.Xna.Framework.Input;

	class CMeditationScreen : CScreen
	{
		CMeditationTimerBox TimerBox;

		CMeditationTimer Timer;
		CJournalAlert JournalAlert;

		TimeSpan AlertMeditationTime;

		// public methods

		public CMeditationScreen()
			: base(TScreenType.Meditation)
		{
			Timer = new CMeditationTimer();
			TimerBox = new CMeditationTimerBox(Timer);

			JournalAlert = new CJournalAlert(12);

			RigEvents(true);
		}

		public override void Dispose()
		{
			// Handlers are detached before the alert is disposed, because RigEvents reaches into
			// JournalAlert.
			RigEvents(false);

			Utilities.SafeDispose(ref TimerBox);
			Utilities.SafeDispose(ref JournalAlert);

			base.Dispose();
		}

		void RigEvents(bool add)
		{
			if (add)
			{
				Timer.JournalAlert += new TimerEvent(Timer_JournalAlert);
				JournalAlert.JournalRequest += new BasicEvent(JournalAlert_JournalRequest);
			}
			else
			{
				Timer.JournalAlert -= new TimerEvent(Timer_JournalAlert);
				JournalAlert.JournalRequest -= JournalAlert_JournalRequest;
			}
		}

		public override void Update(GameTime gameTime)
		{
			base.Update(gameTime);

			Timer.Update(gameTime);

			TimerBox.Update(gameTime);

			JournalAlert.Update(gameTime);
		}

		public override void StartTransitionOut()
		{
			Timer.Pause();

			Globals.SoundManager.StopTone();

			base.StartTransitionOut();
		}

		public override void Hide()
		{
			ChangeVisibility(false);
		}

		public override void Show(object specialCommands)
		{
			TimerBox.Restore();

			// A preparation countdown that has not completed any sitting is reset when the screen
			// is shown again.
			if (Timer.PreparationCountdown && Timer.CompletedSittingCount == 0)
				Timer.Stop(false);

			ChangeVisibility(true);
		}

		public void Reset()
		{
			Timer.Stop(false);
		}

		// private methods

		void ChangeVisibility(bool visible)
		{
			TimerBox.Visible = visible;

			if (!visible)
				JournalAlert.Hide();
		}

		public override void RequestScreenChange(TScreenType newScreen)
		{
			// Asking for this same screen only restores the timer box and does not change screens.
			if (newScreen == ScreenType)
			{
				TimerBox.Restore();
				return;
			}

			base.RequestScreenChange(newScreen);
		}

		void Timer_JournalAlert(CMeditationTimer sender, TimeSpan meditationTime)
		{
			AlertMeditationTime = meditationTime;
			JournalAlert.Show();
		}

		void JournalAlert_JournalRequest(object sender)
		{
			TJournalPageShowCommands commands = new TJournalPageShowCommands();
			commands.JournalEntryIndex = -1;
			commands.StartState = TJournalPageStartState.Active;
			// The cast truncates TotalMinutes, so 25.9 minutes becomes 25.
			commands.MeditationMinutes = (int)AlertMeditationTime.TotalMinutes;
			InvokeScreenChange(TScreenType.JournalPage, commands);
		}
	}
}
