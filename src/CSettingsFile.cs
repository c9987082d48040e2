/*
 * Holds the persisted user settings: journal entries, session totals, the last email recipient,
 * music choices, per-timer setting records and a background index. The object loads itself from
 * Settings.bin in its constructor through CFileBase.Load and falls back to the defaults in Create
 * when no file can be read. A file written as version 1000 is read through the nested
 * CBaptizeVersion1000 class, and its values are copied across, with BackgroundIndex set to its
 * default. Music enums are stored as ints and exposed through typed properties.
 */
using System;
using System.Collections.Generic;

namespace SolviZa.ZucchiniTablet
{
   /// <summary>
   /// User-adjustable configuration data.
   /// </summary>
   class CSettingsFile : CFileBase
   {
      #region Member Fields

      /// <summary>
      /// This GUID is written at the start of Settings.bin, and CFileBase.Load throws if a file
      /// begins with a different one.
      /// </summary>
      static private readonly Guid FileId = new Guid("8DE4965F-E18F-4831-8CFA-3302C0C2BBF9");
      static private readonly String FileName = "Settings.bin";

      public List<CJournalEntryFileData> JournalEntries = new List<CJournalEntryFileData>();

      public int TotalSessionMinutes;
      public int LastSessionMinutes;

      public int TotalSessionCount;

      public string LastEmailRecipient;

      #region Preparation Settings

      /// <summary>
      /// Store enum as integer to avoid casting and check when retrieving.
      /// </summary>
      private int _PrepMusic;

      /// <summary>
      /// Store enum as integer to avoid casting and check when retrieving.
      /// </summary>
      private int _MeditationMusic;

      #endregion // Preparation Settings

      #region Timer Settings

      /// <summary>
      /// Timer settings, one per settings page.
      /// </summary>
      private List<CTimerSettingsFileData> _TimerSettings = new List<CTimerSettingsFileData>(GeneralConstants.TimerCount);

      /// <summary>
      /// What is the index of the active timer settings.
      /// </summary>
      public int ActiveTimerIndex;

      #endregion // Timer Settings

      #region Other Settings

      /// <summary>
      /// This value is set only by this initializer; Create leaves it unchanged.
      /// </summary>
      public int TimerSittingCount = 1;

      /// <summary>
      /// -1 was default and any other value specifies a bitmap resource.
      /// </summary>
      public int BackgroundIndex;

      #endregion // Other Settings

      #endregion // Member Fields

      #region Construction

      /// <summary>
      /// Version 1001 names the same fields as the version 1000 layout, plus BackgroundIndex at the
      /// end.
      /// </summary>
      public CSettingsFile()
         : base(FileName, FileId, (int)TVersion.Latest,
                "JournalEntries",
                "TotalSessionMinutes",
                "LastSessionMinutes",
                "TotalSessionCount",
                "LastEmailRecipient",
                "_PrepMusic",
                "_MeditationMusic",
                "_TimerSettings",
                "BackgroundIndex")
      {
         // Loading in the constructor means construction does file I/O, may throw on a wrong GUID
         // or an unknown version, and may write the file back after a migration.
         Load();
      }

      public override void Create()
      {
         base.Create();

         JournalEntries.Add(GeneralConstants.FirstEntry);

         TotalSessionMinutes = 0;
         LastSessionMinutes = 0;

         TotalSessionCount = 0;

         LastEmailRecipient = "";

         // The values are stored through the properties, so the backing fields hold the enum's
         // integer value.
         PrepMusic = TMusic.Silence;
         MeditationMusic = TMusic.Silence;

         BackgroundIndex = -1;

         // Create appends, so it relies on both lists starting empty. Timer index 0 defaults to 15
         // minutes, index 1 to 20 and index 2 to 30.
         _TimerSettings.Add(CreateTimerSettings(15));
         _TimerSettings.Add(CreateTimerSettings(20));
         _TimerSettings.Add(CreateTimerSettings(30));
      }

      /// <returns>CTimerSettingsFileData with default music and specified minutes.</returns>
      private CTimerSettingsFileData CreateTimerSettings(int defaultMeditationMinutes)
      {
         // Create sets the record's defaults first, and the minutes are then overridden.
         var data = new CTimerSettingsFileData();
         data.Create();
         data.MeditationMinutes = defaultMeditationMinutes;
         return data;
      }

      /// <summary>
      /// Returns true at the first journal entry or timer record that reports a baptism, and
      /// otherwise returns the file's own flag. CFileBase.Load saves again when this is true.
      /// </summary>
      public override bool AnyMemberBaptized()
      {
         foreach (CJournalEntryFileData journalData in JournalEntries)
         {
            if (journalData.AnyMemberBaptized())
            {
               return true;
            }
         }

         foreach (CTimerSettingsFileData timerData in _TimerSettings)
         {
            if (timerData.AnyMemberBaptized())
            {
               return true;
            }
         }

         return base.Baptized;
      }

      /// <summary>
      /// Only a version 1000 file can be converted; any other version throws out of Load and
      /// therefore out of the constructor.
      /// </summary>
      protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
      {
         if (dirtyVersion == (int)TVersion.Ver_1000)
         {
            // Version 1000.

            var v1000 = new CBaptizeVersion1000();
            v1000.Load(fileReadWrite, true);

            // The lists read by the version 1000 object are assigned as they are rather than
            // copied element by element.
            JournalEntries = v1000.JournalEntries;
            TotalSessionMinutes = v1000.TotalSessionMinutes;
            LastSessionMinutes = v1000.LastSessionMinutes;
            TotalSessionCount = v1000.TotalSessionCount;
            LastEmailRecipient = v1000.LastEmailRecipient;
            _PrepMusic = v1000._PrepMusic;
            _MeditationMusic = v1000._MeditationMusic;
            _TimerSettings = v1000._TimerSettings;
            // The version 1000 layout has no background field, so migrated settings get the
            // default.
            BackgroundIndex = -1;
            return;
         }

         throw new Exception("Unexpected Settings version " + dirtyVersion);
      }

      #endregion // Construction

      public TMusic PrepMusic
      {
         get
         {
            return (TMusic)_PrepMusic;
         }
         set
         {
            _PrepMusic = (int)value;
         }
      }

      public TMusic MeditationMusic
      {
         get
         {
            return (TMusic)_MeditationMusic;
         }
         set
         {
            _MeditationMusic = (int)value;
         }
      }

      #region Private Classes

      /// <summary>
      /// Reads the version 1000 layout, which has the same field names minus BackgroundIndex.
      /// </summary>
      private class CBaptizeVersion1000 : CFileData
      {
         public List<CJournalEntryFileData> JournalEntries = new List<CJournalEntryFileData>();

         public int TotalSessionMinutes;
         public int LastSessionMinutes;

         public int TotalSessionCount;
         public int _PrepMusic;
         public int _MeditationMusic;

         public string LastEmailRecipient = "";

         public List<CTimerSettingsFileData> _TimerSettings = new List<CTimerSettingsFileData>(GeneralConstants.TimerCount);

         /// <summary>
         /// Initializes a new instance of the CBaptizeVersion1000 class.
         /// </summary>
         public CBaptizeVersion1000()
            : base((int)TVersion.Ver_1000,
                   "JournalEntries",
                   "TotalSessionMinutes",
                   "LastSessionMinutes",
                   "TotalSessionCount",
                   "LastEmailRecipient",
                   "_PrepMusic",
                   "_MeditationMusic",
                   "_TimerSettings")
         {

         }

         /// <summary>
         /// This class has no conversion of its own, so any version other than 1000 throws.
         /// </summary>
         protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
         {
            throw new Exception("Unexpected Settings version " + dirtyVersion);
         }

         /// <summary>
         /// Checks only its own flag, not the journal or timer records it holds.
         /// </summary>
         public override bool AnyMemberBaptized()
         {
            return base.Baptized;
         }
      }

      #endregion // Private Classes

      /// <summary>
      /// Get the timer settings object at the specified index.
      /// </summary>
      /// <param name="index">Must be in range [0.._TimerSettings.Count).</param>
      public CTimerSettingsFileData GetTimerSettings(int index)
      {
         // Bounds are checked against GeneralConstants.TimerCount, and an IndexOutOfRangeException
         // is thrown for a negative or too-large index.
         if (index < 0 || index >= GeneralConstants.TimerCount)
         {
            throw new IndexOutOfRangeException();
         }
         return _TimerSettings[index];
      }

      #region Private

      /// <summary>
      /// Latest is 1001, and a file holding version 1000 is converted through Baptize.
      /// </summary>
      private enum TVersion
      {
         /// <summary>
         /// Initial build.
         /// </summary>
         Ver_1000 = 1000,
         Ver_1001 = 1001,
         Latest = Ver_1001
      }

      #endregion // Private
   }
}
