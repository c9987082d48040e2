/*
 * Tests the journal log and journal page through CApp taps and dialog answers. Points are computed
 * from the log backdrop's corner at (64, 10). Rows are 48 pixels high, and the first starts 168
 * below the corner. A row starts 33 in and is 576 wide, and its mail and delete buttons sit 96 and
 * 48 pixels in from its right end. A default settings file holds one welcome entry, so row 0 is
 * filled and row 1 is the first empty row.
 */
using System;
using Android.App;
using Microsoft.Xna.Framework;
using SolviZa.ZucchiniTablet;
using Xunit;

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// The journal log's pages and rows, and the journal page's save, delete and e-mail paths.
	/// </summary>
	public class JournalTests
	{
		// The log's backdrop is 640 wide, centred: x = 64
		private static readonly Vector2 Log = new Vector2(64, 10);
		private static readonly Vector2 PageRight = Log + JournalLogConstants.PageRightButtonOffset + new Vector2(20);
		// The first row's mail and delete buttons, at its right end
		private static readonly Vector2 FirstRowMail = Log + new Vector2(33 + 576 - 96 + 20, 168 + 20);
		private static readonly Vector2 FirstRowDelete = Log + new Vector2(33 + 576 - 48 + 20, 168 + 20);
		/// <summary>
		/// Row 1, just below the default entry. Tapping it opens a new entry.
		/// </summary>
		private static readonly Vector2 NewEntryRow = Log + new Vector2(60, 168 + 48 + 20);
		private static readonly Vector2 Subject = JournalPageConstants.SubjectPosition + new Vector2(20);

		/// <summary>
		/// Adds entries in memory only. The log picks them up the next time it is navigated to.
		/// </summary>
		private static void AddEntries(int count)
		{
			for (int i = 0; i < count; i++)
			{
				Globals.SettingsFile.JournalEntries.Add(new CJournalEntryFileData { Date = DateTime.Now, Subject = "Entry", Body = "" });
			}
		}

		[Fact]
		public void TheLogHasOneTrailingEmptyPage()
		{
			using (var app = new CApp())
			{
				// No entries: one page
				Globals.SettingsFile.JournalEntries.Clear();
				app.Navigate(TScreenType.JournalLog);
				// With no entries, page right stays on entries 1 - 10.
				app.Tap(PageRight);
				Assert.Contains("Entries 1 - 10", app.Texts);

				// Ten entries: two pages
				AddEntries(10);
				// Leaving and coming back rebuilds the log with the ten new entries.
				app.Navigate(TScreenType.Meditation);
				app.Navigate(TScreenType.JournalLog);
				// Ten entries fill page one exactly, yet a second page, 11 - 20, exists, and a
				// second tap right does not go past it.
				app.Tap(PageRight);
				app.Tap(PageRight);
				Assert.Contains("Entries 11 - 20", app.Texts);
				app.Tap(Log + JournalLogConstants.PageLeftButtonOffset + new Vector2(20));
				Assert.Contains("Entries 1 - 10", app.Texts);
			}
		}

		[Fact]
		public void ClearLastSessionTakesItOffTheTotals()
		{
			using (var app = new CApp())
			{
				Globals.SettingsFile.TotalSessionMinutes = 50;
				Globals.SettingsFile.LastSessionMinutes = 20;
				Globals.SettingsFile.TotalSessionCount = 3;
				app.Navigate(TScreenType.JournalLog);

				// Clear last takes 20 off the 50 total minutes and one session off three, then
				// zeroes the last session: 30, 2 and 0.
				app.Tap(Log + JournalLogConstants.ClearLastButtonOffset + new Vector2(20));
				Assert.Equal("Clear last session?", DeviceConsole.TopDialog.Title);
				// No leaves the totals as they were.
				app.Answer("No");
				Assert.Equal(3, Globals.SettingsFile.TotalSessionCount);
				app.Tap(Log + JournalLogConstants.ClearLastButtonOffset + new Vector2(20));
				app.Answer("Yes");

				var saved = new CSettingsFile();
				Assert.Equal(30, saved.TotalSessionMinutes);
				Assert.Equal(2, saved.TotalSessionCount);
				Assert.Equal(0, saved.LastSessionMinutes);
			}
		}

		[Fact]
		public void DeletingAnEntryAsksThenSavesTheLog()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				// Deleting row 0, the only entry, asks first. After No, that entry's page is
				// shown.
				app.Tap(FirstRowDelete);
				Assert.Equal("Delete this journal entry?", DeviceConsole.TopDialog.Title);
				app.Answer("No");
				Assert.True(app.Shows(TTexture.JournalPage_Background));

				// Delete on the page asks again. Yes removes the entry, returns to the log and
				// saves, leaving the saved list empty.
				app.Tap(JournalPageConstants.DeleteButtonPosition + new Vector2(20));
				app.Answer("Yes");

				Assert.True(app.Shows(TTexture.JournalLog_Background));
				Assert.Empty(new CSettingsFile().JournalEntries);
			}
		}

		[Fact]
		public void ANewEntrySavedOnTheWayToHelpIsNotAddedTwice()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				app.Tap(NewEntryRow);
				app.Tap(Subject);
				app.Answer("Evening");
				app.Answer("OK");

				// Leaving for help with unsaved text asks to save, and Yes saves the new entry
				// before help opens.
				app.Tap(NavigationConstants.HelpPosition + new Vector2(20));
				Assert.Equal("Save changes to this journal entry?", DeviceConsole.TopDialog.Title);
				app.Answer("Yes");
				Assert.True(app.Shows(TTexture.General_PageBackdrop));
				app.Tap(HelpConstants.BackdropPosition + HelpConstants.CloseOffset + new Vector2(20));
				Assert.True(app.Shows(TTexture.JournalPage_Background));
				// Saving again after help has to update the entry already added, leaving two
				// entries: the default one and this one.
				app.Tap(JournalPageConstants.SaveButtonPosition + new Vector2(20));

				Assert.Equal(2, new CSettingsFile().JournalEntries.Count);
			}
		}

		[Fact]
		public void ClosingWithoutSavingKeepsTheEntry()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				// Row 0 opens the default entry, and the subject dialog starts with its current
				// text.
				app.Tap(Log + new Vector2(60, 168 + 20));
				app.Tap(Subject);
				Assert.Equal("Welcome to Meditation Garden", DeviceConsole.TopDialog.EditBox.Text);
				app.Answer("Changed");
				app.Answer("OK");

				// Closing asks to save. No returns to the log with the entry unchanged in memory.
				app.Tap(JournalPageConstants.CloseButtonPosition + new Vector2(20));
				Assert.Equal("Save changes to this journal entry?", DeviceConsole.TopDialog.Title);
				app.Answer("No");

				Assert.True(app.Shows(TTexture.JournalLog_Background));
				Assert.Equal("Welcome to Meditation Garden", Globals.SettingsFile.JournalEntries[0].Subject);
			}
		}

		[Fact]
		public void EmailChecksTheAddressThenStartsTheSendIntent()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				// Mail on row 0 opens the entry and asks for the recipient.
				app.Tap(FirstRowMail);
				Assert.Equal("Enter recipient's email address.", DeviceConsole.TopDialog.Title);

				// An empty address goes back to the page
				app.Answer("");
				// With an empty address, OK closes the dialog without starting any intent.
				app.Answer("OK");
				app.Step();
				Assert.Null(DeviceConsole.TopDialog);
				Assert.DoesNotContain("Intent:", app.Printed);

				// The page's own e-mail button asks again.
				app.Tap(JournalPageConstants.EmailButtonPosition + new Vector2(20));
				app.Answer("not an address");
				app.Answer("OK");
				// An address that fails the check shows a message naming it. After OK, the address
				// dialog comes back holding the rejected text.
				Assert.Equal("not an address is not a vaild email address.", DeviceConsole.TopDialog.Message);
				app.Answer("OK");
				Assert.Equal("not an address", DeviceConsole.TopDialog.EditBox.Text);
				// A valid address starts a SEND intent with the entry's subject and is saved as
				// the last recipient.
				app.Answer("me@example.com");
				app.Answer("OK");

				Assert.Contains("Intent: action=android.intent.action.SEND type=message/rfc822 android.intent.extra.EMAIL=[me@example.com] " +
					"android.intent.extra.SUBJECT=Welcome to Meditation Garden android.intent.extra.TEXT=", app.Printed);
				Assert.Equal("me@example.com", new CSettingsFile().LastEmailRecipient);
			}
		}

		[Fact]
		public void TheEditorCancelKeepsTheText()
		{
			using (var app = new CApp())
			{
				app.Navigate(TScreenType.JournalLog);
				app.Tap(NewEntryRow);
				app.Tap(JournalPageConstants.BodyPosition + new Vector2(20));
				// The dialog turns the typed backslash-n pair into a real newline in its box.
				app.Answer("first line\\nsecond line");
				Assert.Equal("first line\nsecond line", DeviceConsole.TopDialog.EditBox.Text);
				// Cancel closes the dialog, and the page shows none of the typed text.
				app.Answer("Cancel");

				Assert.DoesNotContain(app.Texts, text => text.Contains("first line"));
				Assert.Null(DeviceConsole.TopDialog);
			}
		}
	}
}
