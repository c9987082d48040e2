/*
 * Stores the tone settings through CFileData, using the fields _ToneGroup and Count. Only version
 * 1000 is readable, so a file with any other version makes Baptize throw.
 */
using SolviZa.ZucchiniCore;

namespace SolviZa.ZucchiniTablet
{
	internal class CToneSettingsFileData : CFileData
	{
		private enum TVersion
		{
			Ver_1000 = 1000,

			Latest = Ver_1000
		}

		/// <summary>
		/// Kept as an int because CFileData has no enum type code. The name passed to the base
		/// constructor must match this field exactly.
		/// </summary>
		private int _ToneGroup;
		public TToneGroup ToneGroup
		{
			get { return (TToneGroup)_ToneGroup; }
			set { _ToneGroup = (int)value; }
		}
		public int Count;

		public CToneSettingsFileData() : base((int)TVersion.Latest,
			"_ToneGroup", "Count")
		{

		}

		public override void Create()
		{
			base.Create();

			// Defaults used when Create is called instead of Load.
			Count = 3;
			ToneGroup = TToneGroup.KesuGong;
		}

		public override bool AnyMemberBaptized()
		{
			return Baptized;
		}

		protected override void Baptize(int dirtyVersion, CFileReadWrite fileReadWrite)
		{
			throw new System.Exception("Unexpected Settings version " + dirtyVersion);
		}
	}
}
