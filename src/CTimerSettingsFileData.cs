/*
 * Holds the meditation timer settings for CFileData. It passes its version and the names of its
 * stored fields to the base constructor. Create fills in default values and creates and
 * initialises the three nested tone settings. AnyMemberBaptized reports a flag set on this object
 * or on any of the tones. Ver_1000 is the only version, so every Baptize call throws.
 */
using System;
using Microsoft.Xna.Framework;

namespace SolviZa.ZucchiniTablet
{
   class CTimerSettingsFileData : CFileData
   {
      private enum TVersion
      {
         Ver_1000 = 1000,

         Latest = Ver_1000,
      }
      
      // A little hackish, but saves doing lots of code we don't need
      public int PreparationSeconds;
      public int MeditationMinutes;
      /// <summary>
      /// The enum settings are stored as int fields, and the properties cast them in and out of
      /// TIntervalStyle and TJournalAlertStyle.
      /// </summary>
      private int _IntervalStyle;
      public int RandomIntervalCount;
      public int TimedIntervalMinutes;
      private int _JournalAlertStyle;
      public CToneSettingsFileData StartTone;
      public CToneSettingsFileData IntervalTone;
      public CToneSettingsFileData EndTone;

      public TIntervalStyle IntervalStyle
      {
         get { return (TIntervalStyle)this._IntervalStyle; }
         set { this._IntervalStyle = (int)value; }
      }

      public TJournalAlertStyle JournalAlertStyle
      {
         get { return (TJournalAlertStyle)this._JournalAlertStyle; }
         set { this._JournalAlertStyle = (int)value; }
      }

      public CTimerSettingsFileData()
         : base(
            (int)TVersion.Ver_1000,
            "PreparationSeconds",
            "MeditationMinutes",
            "_IntervalStyle",
            "RandomIntervalCount",
            "TimedIntervalMinutes",
            "_JournalAlertStyle",
            "StartTone",
            "IntervalTone",
            "EndTone") { }

      public override void Create()
      {
         base.Create();
         // Defaults: a 5-second preparation, zero meditation minutes, no intervals, the Timed
         // interval style and the EndOnly journal alert.
         this.PreparationSeconds = 5;
         this.MeditationMinutes = 0;
         this.RandomIntervalCount = 0;
         this.TimedIntervalMinutes = 0;
         this.IntervalStyle = TIntervalStyle.Timed;
         this.JournalAlertStyle = TJournalAlertStyle.EndOnly;
         // Each tone is created and then given its own defaults through Create.
         this.StartTone = new CToneSettingsFileData();
         this.StartTone.Create();
         this.IntervalTone = new CToneSettingsFileData();
         this.IntervalTone.Create();
         this.EndTone = new CToneSettingsFileData();
         this.EndTone.Create();
      }

      public override bool AnyMemberBaptized()
      {
         // True if this object or any of the three tones reports the flag.
         return this.Baptized ||
            this.StartTone.AnyMemberBaptized() ||
            this.IntervalTone.AnyMemberBaptized() ||
            this.EndTone.AnyMemberBaptized();
      }

      protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
      {
         // With only Ver_1000 defined, any version passed here throws.
         throw new Exception("Unexpected Settings version " + dirtyVersion);
      }
   }
}
