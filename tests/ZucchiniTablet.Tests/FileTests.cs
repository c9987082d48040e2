/*
 * Tests the settings file format through CFileData subclasses that are written and read with
 * CFileReadWrite. Each test points HOME at a fresh temporary directory that holds a Documents
 * folder, and Dispose puts HOME back, so Settings.bin is read and written under that directory.
 * Two private CFileData types supply the data: one has a field of every supported type, and one is
 * laid out like the first settings version so that the upgrade into CSettingsFile can be tested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using SolviZa.ZucchiniTablet;
using Xunit;

namespace ZucchiniTablet.Tests
{
	/// <summary>
	/// Saving and loading every type the settings file supports, and the file's checks.
	/// </summary>
	public class FileTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so every test gets its own empty directory.
		/// </summary>
		private readonly string Home = Directory.CreateTempSubdirectory("zucchini").FullName;
		/// <summary>
		/// Field initializers run before the constructor body, so this holds HOME as it was before
		/// the change and Dispose can put it back.
		/// </summary>
		private readonly string HomeBefore = Environment.GetEnvironmentVariable("HOME");

		public FileTests()
		{
			Environment.SetEnvironmentVariable("HOME", Home);
			// CSettingsFile reads and writes Settings.bin in HOME's Documents folder, so this
			// folder has to exist before any test saves.
			Directory.CreateDirectory(Path.Combine(Home, "Documents"));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("HOME", HomeBefore);
		}

		/// <summary>
		/// One field of every supported type.
		/// </summary>
		private class CEveryType : CFileData
		{
			/// <summary>
			/// Each field below except Version is named in the base constructor call, which makes
			/// it part of what is saved and loaded.
			/// </summary>
			public int Int;
			public double Double;
			public bool Bool;
			public string String;
			public byte[] Blob;
			public Guid Guid;
			public DateTime DateTime;
			public CToneSettingsFileData Nested;
			public List<string> Strings;
			public List<CJournalEntryFileData> Entries;
			/// <summary>
			/// Version is not among the saved names. Only Baptize changes it, setting it to the
			/// dirtyVersion it receives, and the round-trip test expects it to read 1.
			/// </summary>
			public int Version = 1;

			/// <summary>
			/// The 1 is this data's version, and the strings name the fields to save.
			/// </summary>
			public CEveryType()
				: base(1, "Int", "Double", "Bool", "String", "Blob", "Guid", "DateTime", "Nested", "Strings", "Entries") { }

			/// <summary>
			/// Records the version it is given instead of upgrading any field.
			/// </summary>
			protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
			{
				Version = dirtyVersion;
			}

			/// <summary>
			/// Answers with the object's own Baptized flag alone.
			/// </summary>
			public override bool AnyMemberBaptized()
			{
				return Baptized;
			}
		}

		/// <summary>
		/// The settings as the first version saved them, before the background was added.
		/// </summary>
		private class CSettingsVersion1000 : CFileData
		{
			/// <summary>
			/// These fields and their names follow the first settings layout, so Save writes what
			/// an old Settings.bin held.
			/// </summary>
			public List<CJournalEntryFileData> JournalEntries;
			public int TotalSessionMinutes;
			public int LastSessionMinutes;
			public int TotalSessionCount;
			public string LastEmailRecipient;
			public int _PrepMusic;
			public int _MeditationMusic;
			public List<CTimerSettingsFileData> _TimerSettings;

			/// <summary>
			/// 1000 is the version written with the data. Background is absent from the listed
			/// names.
			/// </summary>
			public CSettingsVersion1000()
				: base(1000, "JournalEntries", "TotalSessionMinutes", "LastSessionMinutes", "TotalSessionCount",
					"LastEmailRecipient", "_PrepMusic", "_MeditationMusic", "_TimerSettings") { }

			/// <summary>
			/// In these tests this type is only saved, so Baptize has nothing to do.
			/// </summary>
			protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite) { }

			public override bool AnyMemberBaptized()
			{
				return Baptized;
			}
		}

		[Fact]
		public void EverySupportedTypeAndNestedDataRoundTrips()
		{
			// The values include a negative int, a string with a newline, a list holding an empty
			// string, and a nested list of entries.
			var data = new CEveryType
			{
				Int = -7, Double = 2.5, Bool = true, String = "text\nwith lines", Blob = new byte[] { 1, 2, 3 },
				Guid = Guid.NewGuid(), DateTime = new DateTime(2026, 3, 4, 14, 5, 0),
				Nested = new CToneSettingsFileData { ToneGroup = TToneGroup.SmallBowl, Count = 2 },
				Strings = new List<string> { "a", "" },
				Entries = new List<CJournalEntryFileData> { new CJournalEntryFileData { Date = DateTime.MinValue, Subject = "s", Body = "b", MeditationMinutes = 9 } },
			};
			// Writing runs BeginWrite, Save, EndReadWrite. The read below follows the same order,
			// with BeginRead returning true once the file is open.
			using (var file = new CFileReadWrite("data.bin"))
			{
				file.BeginWrite();
				data.Save(file);
				file.EndReadWrite();
			}

			var loaded = new CEveryType();
			using (var file = new CFileReadWrite("data.bin"))
			{
				Assert.True(file.BeginRead());
				loaded.Load(file);
				file.EndReadWrite();
			}

			Assert.Equal(-7, loaded.Int);
			Assert.Equal(2.5, loaded.Double);
			Assert.True(loaded.Bool);
			Assert.Equal("text\nwith lines", loaded.String);
			Assert.Equal(new byte[] { 1, 2, 3 }, loaded.Blob);
			Assert.Equal(data.Guid, loaded.Guid);
			Assert.Equal(data.DateTime, loaded.DateTime);
			Assert.Equal(TToneGroup.SmallBowl, loaded.Nested.ToneGroup);
			Assert.Equal(2, loaded.Nested.Count);
			Assert.Equal(new[] { "a", "" }, loaded.Strings);
			Assert.Equal("b", loaded.Entries[0].Body);
			Assert.Equal(9, loaded.Entries[0].MeditationMinutes);
			Assert.Equal(1, loaded.Version);
		}

		[Fact]
		public void SettingsOfTheFirstVersionAreUpgradedWithTheDefaultBackground()
		{
			// Create sets up each timer before its minutes are set to 40, 41 and 42, so index 2
			// should read back as 42.
			var timers = new List<CTimerSettingsFileData>();
			for (int i = 0; i < 3; i++)
			{
				timers.Add(new CTimerSettingsFileData());
				timers[i].Create();
				timers[i].MeditationMinutes = 40 + i;
			}
			var old = new CSettingsVersion1000
			{
				JournalEntries = new List<CJournalEntryFileData> { new CJournalEntryFileData { Date = DateTime.MinValue, Subject = "Old", Body = "", MeditationMinutes = 0 } },
				TotalSessionMinutes = 90, LastSessionMinutes = 30, TotalSessionCount = 3, LastEmailRecipient = "me@example.com",
				_PrepMusic = (int)TMusic.PaintPots, _MeditationMusic = (int)TMusic.WinterWind, _TimerSettings = timers,
			};
			using (var file = new CFileReadWrite("Settings.bin"))
			{
				file.BeginWrite();
				// The file ID is written ahead of the data, in the same place CSettingsFile reads
				// it. The last test shows that a different ID is refused.
				file.WriteGuid(new Guid("8DE4965F-E18F-4831-8CFA-3302C0C2BBF9"));
				old.Save(file);
				file.EndReadWrite();
			}

			// Loading the version-1000 data fills PrepMusic, MeditationMusic and the timers from
			// the underscored fields. BackgroundIndex, which that version lacks, takes -1, the
			// same value a new file has.
			var settings = new CSettingsFile();
			Assert.Equal("Old", settings.JournalEntries[0].Subject);
			Assert.Equal(90, settings.TotalSessionMinutes);
			Assert.Equal(30, settings.LastSessionMinutes);
			Assert.Equal(3, settings.TotalSessionCount);
			Assert.Equal("me@example.com", settings.LastEmailRecipient);
			Assert.Equal(TMusic.PaintPots, settings.PrepMusic);
			Assert.Equal(TMusic.WinterWind, settings.MeditationMusic);
			Assert.Equal(42, settings.GetTimerSettings(2).MeditationMinutes);
			Assert.Equal(-1, settings.BackgroundIndex);
		}

		[Fact]
		public void TheFilesChecksRefuseOtherFilesAndAMissingOneGivesDefaults()
		{
			// No file: the defaults, with the welcome entry and three timers
			var settings = new CSettingsFile();
			// With no file there is one default journal entry, and timer 2 defaults to 30 minutes.
			Assert.Equal("Welcome to Meditation Garden", settings.JournalEntries[0].Subject);
			Assert.Equal(30, settings.GetTimerSettings(2).MeditationMinutes);
			Assert.Equal(-1, settings.BackgroundIndex);

			string path = Path.Combine(Home, "Documents", "Settings.bin");
			byte[] saved;
			// Saving writes the defaults to disk. The saved bytes are kept so the altered copies
			// below differ from a valid file in one place only.
			settings.Save();
			settings.Dispose();
			saved = File.ReadAllBytes(path);

			// Another file format
			File.WriteAllBytes(path, new byte[40]);
			// A file of another format makes the constructor throw rather than fall back to
			// defaults.
			Assert.Equal("Invalid file format!", Assert.Throws<Exception>(() => new CSettingsFile()).Message);

			// The right format, but another file's ID
			saved[20] ^= 0xFF;
			// With every bit of byte 20 flipped, the format still passes but the ID no longer
			// matches, so byte 20 lies inside the stored file ID.
			File.WriteAllBytes(path, saved);
			Assert.Equal("Unexpected file ID.", Assert.Throws<Exception>(() => new CSettingsFile()).Message);

			// A reader refuses to write
			using (var file = new CFileReadWrite("Settings.bin"))
			{
				// A file opened with BeginRead throws on WriteInt.
				file.BeginRead();
				Assert.Throws<Exception>(() => file.WriteInt(1));
			}
		}
	}
}
