/*
 * Drives a CApp through taps and timed steps to check the meditation timer end to end: sittings,
 * pause, stop, minimizing, timer selection and interval rings. Each test builds its own CApp in a
 * using block and changes settings through Globals.SettingsFile before tapping Play. It then
 * advances time with Step and checks the textures shown, texts, printed sound commands and saved
 * settings. Planned interval times are read from the timer's private field through an unsafe
 * accessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniTablet;
using Xunit;

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// The meditation timer's states, controls and interval times.
	/// </summary>
	public class TimerTests
	{
		private static readonly Vector2 Box = MeditationConstants.RestoredTimerBoxPos;
		/// <summary>
		/// The sittings buttons sit inside the extended info box, so both offsets are added to the
		/// restored box position, and 10 more moves the tap inside the button.
		/// </summary>
		private static readonly Vector2 SittingsUp = Box + MeditationConstants.InfoBoxExtendedOffset + MeditationConstants.SittingsUpButtonOffset + new Vector2(10);
		private static readonly Vector2 SittingsDown = Box + MeditationConstants.InfoBoxExtendedOffset + MeditationConstants.SittingsDownButtonOffset + new Vector2(10);
		private const string StartTone = "start Content/Tablet/Sounds/Tones/KesuGong3.mp3";

		/// <summary>
		/// Returns a reference to the CMeditationTimer field named IntervalTimesMs, holding planned
		/// ring times in milliseconds; the name must match that field exactly or the call throws
		/// MissingFieldException at run time.
		/// </summary>
		[UnsafeAccessor(UnsafeAccessorKind.Field, Name = "IntervalTimesMs")]
		private static extern ref List<double> IntervalTimesOf(CMeditationTimer timer);

		[Fact]
		public void EverySittingIsPlayedThenTheSessionEndsAndShowsPlay()
		{
			using (var app = new CApp())
			{
				// A one-minute sitting lets a single 60000 ms step run a whole sitting.
				Globals.SettingsFile.GetTimerSettings(0).MeditationMinutes = 1;
				app.Tap(SittingsUp);
				app.Tap(SittingsUp);
				app.Tap(SittingsDown);
				Assert.Equal(2, Globals.SettingsFile.TimerSittingCount);

				app.Tap(JobTests.Play);
				// 5000 ms covers the 5 s preparation, 1100 ms the passage into the sitting, and
				// 60000 ms the sitting itself.
				app.Step(5000);
				app.Step(1100);
				app.Step(60000);
				// A transition and its start tone lead into the second sitting.
				Assert.Equal(2, app.CountPrinted(StartTone));
				Assert.Equal(1, app.Timer.CompletedSittingCount);
				app.Step(1100);
				app.Step(60000);

				Assert.Equal(3, app.CountPrinted(StartTone));
				Assert.True(app.Timer.Stopped);
				Assert.Equal(1, Globals.SettingsFile.TotalSessionCount);
				Assert.True(app.Shows(TTexture.Meditation_Play1));
				Assert.False(app.Shows(TTexture.Meditation_Pause1));
			}
		}

		[Fact]
		public void PauseHoldsTheTimeAndPlayGoesOn()
		{
			using (var app = new CApp())
			{
				// Holding Play without release shows the pressed texture; the release is the tap
				// that starts the timer.
				Globals.TouchManager.Pressed(1, JobTests.Play);
				Assert.True(app.Shows(TTexture.Meditation_Play2));
				Globals.TouchManager.Released(1, JobTests.Play);
				app.Step(2000);
				// Pausing 2 s into the 5 s preparation leaves 3 s, and the display still reads
				// that after 10 s paused.
				app.Tap(JobTests.Play);
				Assert.True(app.Shows(TTexture.Meditation_Play1));
				app.Step(10000);
				Assert.Contains("00:00:03", app.Texts);

				// Resuming lets one more second change the display away from 00:00:03.
				app.Tap(JobTests.Play);
				app.Step(1000);
				Assert.DoesNotContain("00:00:03", app.Texts);
			}
		}

		[Fact]
		public void StopDuringASittingSavesItAndAlertsTheJournal()
		{
			using (var app = new CApp())
			{
				app.Tap(JobTests.Play);
				app.Step(5000);
				app.Step(1100);
				// Stopping 3 min 30 s into the sitting saves 3 minutes, so the half minute is
				// dropped.
				app.Step(3 * 60000 + 30000);
				app.Tap(JobTests.Stop);
				app.Step(600);

				// A fresh CSettingsFile reads what was written, proving the stop saved the
				// session.
				var saved = new CSettingsFile();
				Assert.Equal(1, saved.TotalSessionCount);
				Assert.Equal(3, saved.TotalSessionMinutes);
				Assert.True(app.Shows(TTexture.Meditation_JournalAlert));
				Assert.Contains("00:00:05", app.Texts);
			}
		}

		[Fact]
		public void StopDuringPreparationSavesNothing()
		{
			using (var app = new CApp())
			{
				// Stopping 2 s into the 5 s preparation ends before any sitting starts.
				app.Tap(JobTests.Play);
				app.Step(2000);
				app.Tap(JobTests.Stop);
				app.Step(600);

				Assert.Equal(0, Globals.SettingsFile.TotalSessionCount);
				Assert.False(app.Shows(TTexture.Meditation_JournalAlert));
			}
		}

		[Fact]
		public void TheBoxMinimizesAndRestores()
		{
			using (var app = new CApp())
			{
				app.Tap(Box + MeditationConstants.MinimizeButtonOffset + new Vector2(20));
				// The 600 ms step covers the minimize movement, and the 100 ms step lets the
				// restore button appear.
				app.Step(600);
				app.Step(100);
				Assert.True(app.Shows(TTexture.Meditation_Restore1));

				app.Tap(MeditationConstants.RestoreButtonPos + new Vector2(20));
				app.Step(600);
				app.Step(100);
				Assert.False(app.Shows(TTexture.Meditation_Restore1));
			}
		}

		[Fact]
		public void TheTimerSelectionPicksTheNextTimer()
		{
			using (var app = new CApp())
			{
				// The right arrow moves the active timer from index 0 to 1.
				app.Tap(Box + MeditationConstants.RightButtonOffset + new Vector2(10));
				app.Step();

				Assert.Equal(1, Globals.SettingsFile.ActiveTimerIndex);
				Assert.True(app.Shows(TTexture.General_Timer2));
				Assert.Contains("Meditation Time: 00:20m", app.Texts);
			}
		}

		[Fact]
		public void TimedIntervalsRingEveryFiveMinutesAndAlert()
		{
			using (var app = new CApp())
			{
				CTimerSettingsFileData timer = Globals.SettingsFile.GetTimerSettings(0);
				timer.MeditationMinutes = 20;
				timer.TimedIntervalMinutes = 12;
				timer.JournalAlertStyle = TJournalAlertStyle.EveryInterval;
				timer.IntervalTone.ToneGroup = TToneGroup.WoodenFish;
				timer.IntervalTone.Count = 1;
				const string IntervalTone = "start Content/Tablet/Sounds/Tones/WoodenFish1.mp3";

				app.Tap(JobTests.Play);
				app.Step(5000);
				app.Step(1100);
				// No interval ring in the first four minutes, one by the fifth, and the journal
				// alert shows after the 600 ms step.
				app.Step(4 * 60000);
				Assert.Equal(0, app.CountPrinted(IntervalTone));
				app.Step(60000);
				app.Step(600);
				Assert.Equal(1, app.CountPrinted(IntervalTone));
				Assert.True(app.Shows(TTexture.Meditation_JournalAlert));
				app.Step(5 * 60000);
				app.Step(5 * 60000);
				Assert.Equal(2, app.CountPrinted(IntervalTone));
			}
		}

		[Fact]
		public void RandomIntervalsAreAscendingInsideTheWindowAndTwoMinutesApart()
		{
			using (var app = new CApp())
			{
				CTimerSettingsFileData timer = Globals.SettingsFile.GetTimerSettings(0);
				timer.MeditationMinutes = 20;
				timer.IntervalStyle = TIntervalStyle.Random;
				timer.RandomIntervalCount = 3;
				timer.PreparationSeconds = 0;

				app.Tap(JobTests.Play);
				List<double> times = IntervalTimesOf(app.Timer);

				Assert.Equal(3, times.Count);
				Assert.Equal(times.OrderBy(time => time), times);
				// The window runs from 2 min into the 20 min sitting to 1 min before its end.
				Assert.All(times, time => Assert.InRange(time, 120000, 19 * 60000));
				Assert.True(times[1] - times[0] >= 120000 && times[2] - times[1] >= 120000);

				// More rings than the window holds two minutes apart: still all of them, inside it
				app.Tap(JobTests.Stop);
				// A 5 min sitting leaves a window of 2 to 4 min, 120000 ms wide, far too small for
				// six rings 2 min apart.
				timer.MeditationMinutes = 5;
				timer.RandomIntervalCount = 6;
				app.Tap(JobTests.Play);
				times = IntervalTimesOf(app.Timer);
				Assert.Equal(6, times.Count);
				Assert.All(times, time => Assert.InRange(time, 120000, 4 * 60000));
			}
		}
	}
}
