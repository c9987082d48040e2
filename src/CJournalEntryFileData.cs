/*
 * Holds one journal entry as versioned file data, passing the latest version and the four field
 * names to the base class.
 */
namespace SolviZa.ZucchiniTablet
{
	using System;

	class CJournalEntryFileData : CFileData
	{
		enum TVersion
		{
			Ver_1000 = 1000,
			Latest = Ver_1000,
		}

		public DateTime Date;
		public string Subject;
		public string Body;

		public int MeditationMinutes;

		// public methods

		public CJournalEntryFileData()
			: base((int)TVersion.Latest, new string[4] { "Date", "Subject", "Body", "MeditationMinutes" })
		{
			// nothing
		}

		public override void Create()
		{
			base.Create();

			Date = DateTime.Now;
			Subject = "";
			Body = "";
		}

		public override bool AnyMemberBaptized()
		{
			return this.Baptized;
		}

		// private methods

		protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
		{
			// Only one version is defined, so any version handed here is rejected with an
			// exception.
			throw new Exception("Unexpected Settings version " + dirtyVersion);
		}
	}
}
