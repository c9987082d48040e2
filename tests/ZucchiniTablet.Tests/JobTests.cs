/*
 * Runs whole user jobs through CApp, which starts the game inside the test activity. The tests tap
 * screen points, step game time, navigate screens, answer device dialogs, and check the textures
 * and texts drawn and the lines printed. Tap points are built from layout constants plus an offset
 * that lands inside the button. Saved results are checked by opening a fresh CSettingsFile, which
 * reads Settings.bin from disk. Live state is read through Globals.SettingsFile. Sound is checked
 * through the printed start and stop lines, each naming the played file.
 */
using System;
using System.Linq;
using AndroidHost;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniAndroid;
using SolviZa.ZucchiniTablet;
using Xunit;

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// One test for each job of the app, through the app as the activity joins it.
	/// </summary>
	public class JobTests
	{
		/// <summary>
		/// Each point is a button's top-left corner from the layout constants, moved 20 pixels
		/// right and down so that a tap lands inside the button.
		/// </summary>
		internal static readonly Vector2 Play = MeditationConstants.RestoredTimerBoxPos + MeditationConstants.PlayPauseOffset + new Vector2(20);
		internal static readonly Vector2 Stop = MeditationConstants.RestoredTimerBoxPos + MeditationConstants.StopOffset + new Vector2(20);
		internal static readonly Vector2 SettingsSave = SettingsScreenConstants.BackdropPosition + SettingsScreenConstants.SaveButtonOffset + new Vector2(20);
		// The preparation time's minutes up button on the timer settings page
		internal static readonly Vector2 PrepMinutesUp = SettingsScreenConstants.BackdropPosition + TimerSettingsConstants.HeaderOffset + TimerSettingsConstants.PreparationTimeOffset + new Vector2(20);

		[Fact]
		public void StartGrowsTheLoadingBarThenShowsMeditation()
		{
			using (var app = new CApp())
			{
				// A width is recorded for each loading frame. There are over 100 of them; they
				// start under 10, never shrink, and end at 768.
				Assert.True(app.LoadingBarWidths.Count > 100);
				Assert.True(app.LoadingBarWidths[0] < 10);
				Assert.Equal(768, app.LoadingBarWidths.Last());
				// Sorting the widths leaves the list unchanged, which means the bar never shrinks.
				Assert.Equal(app.LoadingBarWidths.OrderBy(width => width), app.LoadingBarWidths);
				Assert.True(app.Shows(TTexture.Meditation_TimerBacking));
				Assert.True(app.Shows(TTexture.Navigation_BrightMeditation1));
				// The timer text appears only after one step. The first timer's 5-second
				// preparation shows as 00:00:05.
				app.Step();
				Assert.Contains("00:00:05", app.Texts);
				var graphics = (GraphicsDeviceManager)app.Game.Services.GetService(typeof(IGraphicsDeviceManager));
				Assert.Equal(DisplayOrientation.Portrait, graphics.SupportedOrientations);
			}
		}

		[Fact]
		public void MeditationTimerPlaysASessionAndSavesItsStats()
		{
			using (var app = new CApp())
			{
				// These changes are made in memory only, so the saved stats below must have been
				// written by the session itself.
				Globals.SettingsFile.PrepMusic = TMusic.RainyDay;
				Globals.SettingsFile.MeditationMusic = TMusic.SoftRain;
				Globals.SettingsFile.GetTimerSettings(0).MeditationMinutes = 1;

				// Play starts the preparation music at once.
				app.Tap(Play);
				Assert.Contains("start Content/Tablet/Sounds/Music/RainyDay.mp3", app.Printed);
				// After the 5-second preparation, the gong tone starts.
				app.Step(5000);
				Assert.Contains("start Content/Tablet/Sounds/Tones/KesuGong3.mp3", app.Printed);
				// About a second later, the meditation music starts looping.
				app.Step(1100);
				Assert.Contains("start Content/Tablet/Sounds/Music/SoftRain.mp3 (looping)", app.Printed);
				// The one-minute session ends, and the same gong plays a second time.
				app.Step(60000);

				Assert.Equal(2, app.CountPrinted("start Content/Tablet/Sounds/Tones/KesuGong3.mp3"));
				// A fresh CSettingsFile shows that the session's count and minutes were written to
				// disk.
				var saved = new CSettingsFile();
				Assert.Equal(1, saved.TotalSessionCount);
				Assert.Equal(1, saved.LastSessionMinutes);
			}
		}

		[Fact]
		public void JournalAlertOpensANewEntryWithTheSessionMinutes()
		{
			using (var app = new CApp())
			{
				Globals.SettingsFile.GetTimerSettings(0).MeditationMinutes = 2;
				app.Tap(Play);
				// The steps add up to the 5 s preparation, 1.1 s until the music, the 120 s
				// session, and 600 ms more before the journal alert shows.
				app.Step(5000);
				app.Step(1100);
				app.Step(120000);
				app.Step(600);
				Assert.True(app.Shows(TTexture.Meditation_JournalAlert));

				// Tapping inside the alert opens a new entry whose text gives the session length
				// as 0hr 2min.
				app.Tap(MeditationConstants.JournalAlertPosition + new Vector2(100, 60));
				app.Step();

				Assert.True(app.Shows(TTexture.JournalPage_Background));
				Assert.Contains(app.Texts, text => text.EndsWith("Session Length: 0hr 2min"));
			}
		}

		[Fact]
		public void JournalLogPagesItsEntriesAndClearsTheStats()
		{
			using (var app = new CApp())
			{
				// With the default entry, eleven more make twelve. Page one holds the default and
				// Entries 1 to 9, and page two holds Entries 10 and 11.
				for (int i = 1; i <= 11; i++)
				{
					Globals.SettingsFile.JournalEntries.Add(new CJournalEntryFileData { Date = DateTime.Now, Subject = "Entry " + i, Body = "" });
				}
				// 95 total minutes show as 1hr 35min, and the last session's 20 as 0hr 20min.
				Globals.SettingsFile.TotalSessionMinutes = 95;
				Globals.SettingsFile.LastSessionMinutes = 20;
				Globals.SettingsFile.TotalSessionCount = 3;

				app.Navigate(TScreenType.JournalLog);
				Assert.Contains("Entries 1 - 10", app.Texts);
				Assert.Contains(app.Texts, text => text.EndsWith("Entry 9"));
				Assert.Contains("1hr 35min", app.Texts);
				Assert.Contains("0hr 20min", app.Texts);

				// The log's backdrop corner is at (64, 10), so button offsets are added to that
				// point.
				app.Tap(64 + JournalLogConstants.PageRightButtonOffset.X + 20, 10 + JournalLogConstants.PageRightButtonOffset.Y + 20);
				Assert.Contains("Entries 11 - 20", app.Texts);
				Assert.Contains(app.Texts, text => text.EndsWith("Entry 11"));
				Assert.DoesNotContain(app.Texts, text => text.EndsWith("Entry 9"));

				// Clear all asks first. Yes zeroes the totals both on screen and in the saved
				// file.
				app.Tap(64 + JournalLogConstants.ClearAllButtonOffset.X + 20, 10 + JournalLogConstants.ClearAllButtonOffset.Y + 20);
				Assert.Equal("Clear the meditation time log?", Android.App.DeviceConsole.TopDialog.Title);
				app.Answer("Yes");

				Assert.Contains("0hr 0min", app.Texts);
				Assert.Equal(0, new CSettingsFile().TotalSessionCount);
			}
		}

		[Fact]
		public void JournalPageEditsAndSavesANewEntry()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				// The first empty row opens a new entry
				app.Tap(120, 10 + 168 + 48 + 20);
				Assert.True(app.Shows(TTexture.JournalPage_Background));

				// Tapping the subject opens an edit dialog. The first Answer fills its box, and OK
				// confirms it.
				app.Tap(JournalPageConstants.SubjectPosition.X + 20, JournalPageConstants.SubjectPosition.Y + 20);
				app.Answer("Quiet morning");
				app.Answer("OK");
				Assert.Contains("Quiet morning", app.Texts);

				app.Tap(JournalPageConstants.SaveButtonPosition.X + 20, JournalPageConstants.SaveButtonPosition.Y + 20);

				Assert.True(app.Shows(TTexture.JournalLog_Background));
				// The new entry is saved after the default one, at index 1.
				Assert.Equal("Quiet morning", new CSettingsFile().JournalEntries[1].Subject);
			}
		}

		[Fact]
		public void TimerSettingsAskToSaveBeforeSwitchingTimer()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				// One tap raises the preparation time from its default of 5 seconds to 65, a step
				// of 60 seconds.
				app.Tap(PrepMinutesUp);
				// The next timer
				app.Tap(SettingsScreenConstants.BackdropPosition + TimerSettingsConstants.RightButtonOffset + new Vector2(20));
				// Switching timers with unsaved changes asks first. Save writes the change and
				// then shows the second timer.
				Assert.Equal("You have unsaved changes to settings.", Android.App.DeviceConsole.TopDialog.Title);
				app.Answer("Save");

				Assert.Equal(65, new CSettingsFile().GetTimerSettings(0).PreparationSeconds);
				Assert.True(app.Shows(TTexture.General_Timer2));
			}
		}

		[Fact]
		public void SoundSettingsPreviewAndSaveTheMusic()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				app.Tap(SettingsScreenConstants.BackdropPosition + SettingsScreenConstants.MusicButtonOffset + new Vector2(20));
				app.Tap(SettingsScreenConstants.BackdropPosition + MusicSettingsConstants.PrepMusicButtonOffset + new Vector2(20));
				TMusic chosen = Globals.SettingsFile.PrepMusic;
				// The play button previews the chosen track, which shows as a start line for its
				// file. Save then writes the choice.
				app.Tap(SettingsScreenConstants.BackdropPosition + MusicSettingsConstants.PrepPlayButtonOffset + new Vector2(20));
				app.Tap(SettingsSave);

				TMusic saved = new CSettingsFile().PrepMusic;
				Assert.NotEqual(TMusic.Silence, saved);
				Assert.Contains("start Content/Tablet/Sounds/Music/" + saved + ".mp3", app.Printed);
			}
		}

		[Fact]
		public void BackgroundSettingsPreviewAndChangeTheBackground()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				app.Tap(SettingsScreenConstants.BackdropPosition + SettingsScreenConstants.BackgroundButtonOffset + new Vector2(20));
				// The fourth thumbnail, then its zoom button
				Vector2 thumbnail = SettingsScreenConstants.BackdropPosition + BackgroundSettingsConstants.GridOffset + new Vector2(3 * 143, 0);
				app.Tap(thumbnail + new Vector2(20));
				app.Tap(thumbnail + new Vector2(128 - 10, 170 - 10));
				Assert.True(app.Shows(TTexture.Backgrounds_Bg03));
				Assert.True(app.Shows(TTexture.Settings_ZoomMinusOverlay1));

				// A tap at the middle of the 768-wide screen closes the zoom and shows the
				// settings page again.
				app.Tap(384, 512);
				Assert.True(app.Shows(TTexture.General_PageBackdrop));
				app.Tap(SettingsSave);
				app.Navigate(TScreenType.Meditation);

				Assert.True(app.Shows(TTexture.Backgrounds_Bg03));
				// BackgroundIndex stores the thumbnail's index, 3, and the meditation screen draws
				// that background.
				Assert.Equal(3, new CSettingsFile().BackgroundIndex);
			}
		}

		[Fact]
		public void LeavingSettingsWithChangesAsksToSaveOrDiscard()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.Settings);
				app.Tap(PrepMinutesUp);
				// Leaving with a change shows the dialog, and the settings page stays up while it
				// waits.
				app.Navigate(TScreenType.Meditation);
				Assert.Equal("You have unsaved changes to settings.", Android.App.DeviceConsole.TopDialog.Title);
				Assert.True(app.Shows(TTexture.General_PageBackdrop));

				// Discard lets the two 300 ms fade steps finish on the meditation screen. The
				// preparation time is back at its default of 5 seconds.
				app.Answer("Discard");
				app.Step(300);
				app.Step(300);

				Assert.True(app.Shows(TTexture.Meditation_TimerBacking));
				Assert.Equal(5, Globals.SettingsFile.GetTimerSettings(0).PreparationSeconds);
			}
		}

		[Fact]
		public void HelpShowsItsPagesOpensTheWebsiteAndReturns()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				app.Navigate(TScreenType.Help);
				// Help is opened from the journal log, and closing it has to return there.
				Assert.Contains("Version: 1.0", app.Texts);

				Vector2 backdrop = HelpConstants.BackdropPosition;
				app.Tap(backdrop + HelpConstants.HowToUseOffset + new Vector2(20));
				Assert.True(app.Shows(TTexture.Help_HowToUseDoc1));
				// The document's page button moves on to its second page.
				app.Tap(backdrop + HelpConstants.DocBackingOffset + HelpConstants.DocButtonOffset + new Vector2(20));
				Assert.True(app.Shows(TTexture.Help_HowToUseDoc2));
				app.Tap(backdrop + HelpConstants.CloseOffset + new Vector2(20));
				app.Tap(backdrop + HelpConstants.WebsiteOffset + new Vector2(20));
				// The website button starts a VIEW intent, which shows up in the printed log.
				Assert.Contains("Intent: action=android.intent.action.VIEW data=http://", app.Printed);

				// Closing help fades over two 300 ms steps back to the screen it was opened from,
				// and no page backdrop is left.
				app.Tap(backdrop + HelpConstants.CloseOffset + new Vector2(20));
				app.Step(300);
				app.Step(300);
				Assert.True(app.Shows(TTexture.JournalLog_Background));
				Assert.False(app.Shows(TTexture.General_PageBackdrop));
			}
		}

		[Fact]
		public void NavigationBarFadesBetweenScreens()
		{
			using (var app = new CApp())
			{
				// y 990 is on the navigation bar at the foot of the screen, and 90 pixels right of
				// the journal item's x lands on that item.
				app.Tap(NavigationConstants.JournalPosition.X + 90, 990);
				// After 100 ms the old screen is still drawn while the journal item is already
				// lit. The fade is done by 700 ms.
				app.Step(100);
				Assert.True(app.Shows(TTexture.Meditation_TimerBacking));
				Assert.True(app.Shows(TTexture.Navigation_BrightJournal1));
				app.Step(300);
				app.Step(300);

				Assert.True(app.Shows(TTexture.JournalLog_Background));
				Assert.False(app.Shows(TTexture.Meditation_TimerBacking));
			}
		}

		[Fact]
		public void BackShowsTheNoticeThenASecondPressExits()
		{
			using (var app = new CApp())
			{
				bool exiting = false;
				app.Game.Exiting += (sender, e) => exiting = true;
				// Attaching the game window to the device lets PressBack reach the game.
				Device.Attach(app.Game.Window);
				app.Frame();

				// The first Back shows the press-again notice and does not exit.
				Device.PressBack();
				app.Frame();
				Assert.True(app.Shows(TTexture.General_PressAgain));
				// Back is pressed in that one frame only
				app.Frame();
				app.Frame();
				Assert.False(exiting);

				// A second Back makes the game exit within two frames.
				Device.PressBack();
				app.Frame();
				app.Frame();
				Assert.True(exiting);
			}
		}

		[Fact]
		public void MusicStopsOnPauseAndStartsAgainOnResume()
		{
			using (var app = new CApp())
			{
				Globals.SettingsFile.PrepMusic = TMusic.OceanRain;
				app.Tap(Play);
				// Game.Activity is the test activity here, so pause and resume can be driven as
				// Android would drive them.
				var activity = (CAndroidActivity)Microsoft.Xna.Framework.Game.Activity;

				// Pausing stops the preparation music. Resuming and one frame start it again,
				// making two start lines in all.
				activity.PerformPause();
				Assert.Contains("stop Content/Tablet/Sounds/Music/OceanRain.mp3", app.Printed);
				activity.PerformResume();
				app.Frame();

				Assert.Equal(2, app.CountPrinted("start Content/Tablet/Sounds/Music/OceanRain.mp3"));
			}
		}

		[Fact]
		public void ScreenStaysOnOnlyWhileTheTimerPlays()
		{
			using (var app = new CApp())
			{
				// AllowSystemTimeout is true while idle. Playing turns it off so that the screen
				// stays on.
				Assert.True(app.Platform.AllowSystemTimeout);
				app.Tap(Play);
				Assert.False(app.Platform.AllowSystemTimeout);
				// Pause shares Play's place
				app.Tap(Play);
				Assert.True(app.Platform.AllowSystemTimeout);
				app.Tap(Play);
				// Playing again and then stopping also gives the timeout back.
				app.Tap(Stop);
				Assert.True(app.Platform.AllowSystemTimeout);
			}
		}

		[Fact]
		public void AnUpdateErrorShowsADialogThenIsRethrown()
		{
			using (var app = new CApp())
			{
				app.Tap(Play);
				// There are three timers, so index 7 has none and the next frame's update fails.
				// The app shows an error dialog before throwing anything.
				Globals.SettingsFile.ActiveTimerIndex = 7;
				app.Frame();
				Assert.Equal("Update Error!", Android.App.DeviceConsole.TopDialog.Title);
				// While the dialog waits, another frame does not throw. After OK, the next frame
				// rethrows.
				app.Frame();

				Android.App.DeviceConsole.Answer("OK");
				Assert.ThrowsAny<Exception>(() => app.Frame());
			}
		}

		[Fact]
		public void SettingsSurviveARestart()
		{
			// The home directory outlives the first app, so the second app starts on the same
			// saved file.
			string home;
			using (var app = new CApp())
			{
				home = app.Home;
				CSettingsFile settings = Globals.SettingsFile;
				settings.JournalEntries.Add(new CJournalEntryFileData { Date = new DateTime(2026, 1, 2), Subject = "Kept", Body = "Body\nlines", MeditationMinutes = 25 });
				settings.TotalSessionMinutes = 125;
				settings.LastSessionMinutes = 25;
				settings.TotalSessionCount = 5;
				settings.LastEmailRecipient = "me@example.com";
				settings.PrepMusic = TMusic.PaintPots;
				settings.MeditationMusic = TMusic.WinterWind;
				settings.GetTimerSettings(2).MeditationMinutes = 45;
				settings.GetTimerSettings(2).EndTone.ToneGroup = TToneGroup.WoodenFish;
				// Background index 7 shows up as Bg07 after the restart.
				settings.BackgroundIndex = 7;
				settings.Save();
			}
			using (var app = new CApp(home))
			{
				CSettingsFile settings = Globals.SettingsFile;
				// The added entry follows the default one, at index 1. Its multi-line body and
				// date come back unchanged.
				Assert.Equal("Body\nlines", settings.JournalEntries[1].Body);
				Assert.Equal(25, settings.JournalEntries[1].MeditationMinutes);
				Assert.Equal(new DateTime(2026, 1, 2), settings.JournalEntries[1].Date);
				Assert.Equal(125, settings.TotalSessionMinutes);
				Assert.Equal(5, settings.TotalSessionCount);
				Assert.Equal("me@example.com", settings.LastEmailRecipient);
				Assert.Equal(TMusic.PaintPots, settings.PrepMusic);
				Assert.Equal(TMusic.WinterWind, settings.MeditationMusic);
				Assert.Equal(45, settings.GetTimerSettings(2).MeditationMinutes);
				Assert.Equal(TToneGroup.WoodenFish, settings.GetTimerSettings(2).EndTone.ToneGroup);
				Assert.True(app.Shows(TTexture.Backgrounds_Bg07));
			}
		}
	}
}
