using Microsoft.Xna.Framework;
using SolviZa.ZucchiniTablet;
using Xunit;

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// The timer settings' limits and wrapping, and the background preview's return.
	/// </summary>
	public class SettingsTests
	{
		private static readonly Vector2 Header = SettingsScreenConstants.BackdropPosition + TimerSettingsConstants.HeaderOffset;
		private static readonly Vector2 Prep = Header + TimerSettingsConstants.PreparationTimeOffset;
		private static readonly Vector2 Meditation = Header + TimerSettingsConstants.MeditationTimeOffset;
		private static readonly Vector2 Interval = SettingsScreenConstants.BackdropPosition + TimerSettingsConstants.IntervalButtonOffset;
		private static readonly Vector2 StartTone = SettingsScreenConstants.BackdropPosition + TimerSettingsConstants.StartToneButtonOffset;
		// Offsets of an up/down pair's buttons, and of the right (or thin) pair beside it
		private static readonly Vector2 Up = new Vector2(20, 20);
		private static readonly Vector2 Down = new Vector2(20, 60);
		private static readonly Vector2 TimeRight = new Vector2(80, 0);
		private static readonly Vector2 Thin = new Vector2(200, 0);

		private static void TapTimes(CApp app, Vector2 position, int times)
		{
			for (int i = 0; i < times; i++)
			{
				app.Tap(position);
			}
		}

		[Fact]
		public void TimesStopAtTheirLimitsAndSecondsCarryIntoMinutes()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				// Preparation: 5 s down to 0 s, and no further
				TapTimes(app, Prep + TimeRight + Down, 2);
				// then twelve steps of 5 s make a minute
				TapTimes(app, Prep + TimeRight + Up, 12);
				// Meditation: 15 min down to the 5 min least, then up to the 24 h most
				TapTimes(app, Meditation + TimeRight + Down, 3);
				TapTimes(app, Meditation + Up, 25);
				app.Tap(JobTests.SettingsSave);

				CTimerSettingsFileData saved = new CSettingsFile().GetTimerSettings(0);
				Assert.Equal(60, saved.PreparationSeconds);
				Assert.Equal(24 * 60, saved.MeditationMinutes);
			}
		}

		[Fact]
		public void IntervalsStayShorterThanTheSitting()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				// A 15 minute sitting allows intervals up to 10 minutes
				TapTimes(app, Interval + Thin + Up, 5);
				Assert.Contains("10 min", app.Texts);
				// Random style mirrors that as 3 rings, and allows 5 at most
				app.Tap(Interval + Up);
				Assert.Contains("3x", app.Texts);
				TapTimes(app, Interval + Thin + Up, 5);
				Assert.Contains("5x", app.Texts);
				app.Tap(JobTests.SettingsSave);

				CTimerSettingsFileData saved = new CSettingsFile().GetTimerSettings(0);
				Assert.Equal(TIntervalStyle.Random, saved.IntervalStyle);
				Assert.Equal(5, saved.RandomIntervalCount);
			}
		}

		[Fact]
		public void ToneGroupsWrapAndCountsStopAtTheEnds()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				// Kesu Gong down to Silence, whose count is Off and whose preview plays nothing
				app.Tap(StartTone + Down);
				Assert.Contains("Silence", app.Texts);
				app.Tap(StartTone + TimerSettingsConstants.TonePlayButtonOffset + new Vector2(20));
				Assert.DoesNotContain("Tones/", app.Printed);

				// Down again wraps to the last group, with one strike
				app.Tap(StartTone + Down);
				Assert.Contains("Wooden Fish", app.Texts);
				Assert.Contains("1x", app.Texts);
				TapTimes(app, StartTone + Thin + Up, 3);
				app.Tap(StartTone + TimerSettingsConstants.TonePlayButtonOffset + new Vector2(20));

				Assert.Contains("start Content/Tablet/Sounds/Tones/WoodenFish3.mp3", app.Printed);
			}
		}

		[Fact]
		public void ThePreviewShowsItsBackgroundAgainAfterHelp()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				app.Tap(SettingsScreenConstants.BackdropPosition + SettingsScreenConstants.BackgroundButtonOffset + new Vector2(20));
				Vector2 thumbnail = SettingsScreenConstants.BackdropPosition + BackgroundSettingsConstants.GridOffset + new Vector2(143, 182);
				app.Tap(thumbnail + new Vector2(128 - 10, 170 - 10));
				Assert.True(app.Shows(TTexture.Backgrounds_Bg05));

				app.Tap(NavigationConstants.HelpPosition + new Vector2(20));
				app.Tap(HelpConstants.BackdropPosition + HelpConstants.CloseOffset + new Vector2(20));

				Assert.True(app.Shows(TTexture.Backgrounds_Bg05));
				Assert.True(app.Shows(TTexture.Settings_ZoomMinusOverlay1));
			}
		}
	}
}
